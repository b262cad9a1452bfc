/*
 * Holds a step number together with two string column values.
 */
namespace ZenreNex
{
    public class TwoStepViewModel
    {
        public int stepCount { get; set; }

        public string column1value { get; set; }

        public string column2value { get; set; }
    }
}
