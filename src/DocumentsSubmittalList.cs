/*
 * Holds DocumentTable rows in a single SubmittalList property.
 */
using System.Collections.Generic;

namespace ZenreNex
{
   public class DocumentsSubmittalList
    {
        public List<DocumentTable> SubmittalList { get; set; }
    }
}
