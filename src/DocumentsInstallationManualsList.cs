/*
 * Holds DocumentTable rows in a single InstallationManualsList property.
 */
using System.Collections.Generic;

namespace ZenreNex
{
  public class DocumentsInstallationManualsList
    {
        public List<DocumentTable> InstallationManualsList { get; set; }
    }
}
