/*
 * The static constructor fills Docs_SubCategories from Helper.Instance once, at first access; the
 * collection does not refresh itself when stored data changes.
 */
using System.Collections.ObjectModel;
using ZenreNex.Data.BL;
using Xamarin.Forms;

namespace ZenreNex
{
    public static class DocumentsSubCategoryViewModel
    {
        public static ObservableCollection<DocumentSubCategoryTable> Docs_SubCategories { get; set; }

        static DocumentsSubCategoryViewModel()
        {

            Docs_SubCategories = new ObservableCollection<DocumentSubCategoryTable>(Helper.Instance.GetAllSubCategories());
        }
    }
}
