// Replaces the TwinTechs FastCell package (TwinTechs.Controls and its Android FastCellCache).
using Xamarin.Forms;

namespace TwinTechs.Controls
{
    /// <summary>As with the package's renderer: the first binding context runs InitializeCell then SetupCell(false); each later one SetupCell(true).</summary>
    public abstract class FastCell : ViewCell
    {
        bool isInitialized;

        protected abstract void InitializeCell();
        protected abstract void SetupCell(bool isRecycled);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            bool isRecycled = isInitialized;
            if (!isInitialized) { isInitialized = true; InitializeCell(); }
            SetupCell(isRecycled);
        }
    }

    public class FastImage : Image
    {
        string imageUrl;
        public string ImageUrl { get => imageUrl; set { imageUrl = value; Source = value; } }
    }

    public interface IFastCellCache { void FlushAllCaches(); }
}

namespace TwinTechs.Droid.Controls
{
    public class FastCellCache : TwinTechs.Controls.IFastCellCache
    {
        public static FastCellCache Instance { get; } = new FastCellCache();
        public void FlushAllCaches() { }
    }
}
