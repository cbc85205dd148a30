namespace CONV_LIB
{
    /// <summary>
    /// Conversions of configuration text to values.
    /// </summary>
    public class Conv
    {
        /// <summary>
        /// The whole number that theValue holds, or theDefault when it is empty or no whole number.
        /// </summary>
        public static int StringToInt32(string theValue, int theDefault)
        {
            int theResult;
            if (int.TryParse(theValue, out theResult))
                return theResult;
            return theDefault;
        }
    }
}
