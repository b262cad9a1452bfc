/*
 * Holds DocumentTable rows in a single OperationManualsList property.
 */
using System.Collections.Generic;

namespace ZenreNex
{
   public class DocumentsOperationManuals
    {
        public List<DocumentTable> OperationManualsList { get; set; }
    }
}
