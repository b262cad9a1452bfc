/*
 * Holds DocumentTable rows in a single EngineeringDocumentList property.
 */
using System.Collections.Generic;

namespace ZenreNex
{
   public class DocumentsEngineeringDocumentList
    {
        public List<DocumentTable> EngineeringDocumentList { get; set; }
    }
}
