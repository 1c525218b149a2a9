namespace Silver.Configuration
{
    /// <summary>
    /// Three options, Boolean True, Boolean False or no default
    /// </summary>
    public enum SearchPropertyBooleanDefaultValue
    {
        BooleanFalseValue,
        BooleanTrueValue,
        /// <summary>
        /// NoDefault is last, so a default-initialized value is BooleanFalseValue, not NoDefault.
        /// </summary>
        NoDefault
    }
}
