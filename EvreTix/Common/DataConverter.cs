namespace EvreTix.Common
{
    public static class DataConverter
    {
        /// <summary>
        /// The value as an int: 0 for null, empty or not a number (SQLite hands integers back as long).
        /// </summary>
        public static int CLng(object value)
        {
            int result;
            if (value == null || !int.TryParse(value.ToString(), out result))
                return 0;
            return result;
        }
    }
}
