/*
 * Two wrappers, each holding one list: document category rows and document subcategory rows.
 */
using System.Collections.Generic;
using ZenreNex.Data.BL;
namespace ZenreNex.Data
{
    public class DocumentCategoryListss
    {
        public List<DocumentCategoryTable> DocumentCategoryLists { get; set; }
    }
    public class DocumentSubCategoryListss
    {
        public List<DocumentSubCategoryTable> DocumentSubCategoryLists { get; set; }
    }
}
