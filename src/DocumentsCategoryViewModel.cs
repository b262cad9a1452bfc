/*
 * The static constructor loads every category from Helper.Instance once, on first access; later
 * store changes need the collection edited or replaced.
 */
using System.Collections.ObjectModel;
using ZenreNex.Data.BL;
using Xamarin.Forms;

namespace ZenreNex
{
    public static class DocumentsCategoryViewModel
    {
        public static ObservableCollection<DocumentCategoryTable> Docs_Categories { get; set; }

        static DocumentsCategoryViewModel()
        {

            Docs_Categories = new ObservableCollection<DocumentCategoryTable>(Helper.Instance.GetAllCategories());
        }
    }
}
