namespace Rebar_Split.Properties
{
    /// <summary>
    /// The version shown in the window.
    /// </summary>
    class CommonAssemblyInfo
    {
        public const string Number = "1.0.0";
    }
}
