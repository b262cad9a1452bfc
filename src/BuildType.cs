/*
 * Enumeration of the two build targets, QA and PROD.
 */
namespace ZenreNex
{
    public enum BuildType
    {
        QA, PROD
    }
}
