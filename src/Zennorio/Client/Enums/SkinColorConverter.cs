namespace Zennorio.Client.Enums
{	
    using System;
   
    /// <summary>
    /// A converter for SkinColor
    /// </summary>
    public static class SkinColorConverter
    {
        /// <summary>
        /// Returns the identifier text, or null for a value that is not declared.
        /// </summary>
        public static string GetColorName(SkinColors matchVal)
        {
            return Enum.GetName(typeof(SkinColors), matchVal);
        }
    }
}
