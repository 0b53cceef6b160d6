namespace Microsoft.Office.Interop.PowerPoint
{
    #region Imports

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using Office = Microsoft.Office.Core;
    using _Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    
    #endregion
    
    /// <summary>
    /// Delegate to EApplication_PresentationCloseEventHandler
    /// </summary>
    /// <param name="Pres">Presentation object</param>
    #pragma warning disable 1591
    
    [TypeIdentifierAttribute("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.P" +
        "owerPoint.EApplication_PresentationCloseEventHandler")]
    public delegate void EApplication_PresentationCloseEventHandler([InAttribute()] [MarshalAs(UnmanagedType.Interface)] Presentation Pres);
    #pragma warning restore 1591
}
