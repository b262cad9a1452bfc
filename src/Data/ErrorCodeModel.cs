/*
 * Holds one error code with its description, cause and solution as plain strings, all set through
 * the constructor.
 */
namespace ZenreNex.Data
{
    public class ErrorCodeModel
    {
        public string errorCode { get; set; }
        public string description { get; set; }
        public string cause { get; set; }
        public string solution { get; set; }
        public ErrorCodeModel(string errorCode, string description, string cause, string solution)
        {
            this.errorCode = errorCode;
            this.description = description;
            this.cause = cause;
            this.solution = solution;
        }


    }
}
