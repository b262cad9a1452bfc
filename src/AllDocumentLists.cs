/*
 * Container class whose only member is a list of DocumentTable rows.
 */
using System.Collections.Generic;

namespace ZenreNex
{
   public class AllDocumentLists
    {
        public List<DocumentTable> AllDocumentList { get; set; }
    }
}
