/*
 * Declares the Office tri-state enum as an embedded COM interop type, which is matched by the
 * type-library GUID and full name.
 */
namespace Microsoft.Office.Core
{
    #region Imports

    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    
    #endregion
    
    #pragma warning disable 1591

    [TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoT" +
        "riState")]
    public enum MsoTriState
    {
    #pragma warning restore 1591
        
        /// <summary>
        /// True
        /// </summary>
        msoTrue = -1,
        
        /// <summary>
        /// False
        /// </summary>
        msoFalse = 0,
        
        /// <summary>
        /// msoCTrue is 1, while msoTrue uses -1, the COM VARIANT_BOOL true value.
        /// </summary>
        msoCTrue = 1,
        
        msoTriStateToggle = -3,
        
        msoTriStateMixed = -2,
    }
}
