/*
 * Holds a step number together with a single string value.
 */
namespace ZenreNex
{
    public class OneStepViewModel
    {
        public int stepCount { get; set; }

        public string stepValue { get; set; }
    }
}
