/*
 * Declares a minimal embedded COM view of the PowerPoint slide collection that exposes only its
 * count, bound through the interface GUID.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    #region Imports

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    #endregion
    
    [ComImport()]
    [DefaultMember("Item")]
    [TypeIdentifier()]
    [Guid("91493469-5A91-11CF-8700-00AA0060263B")]
    public interface Slides : Collection, System.Collections.IEnumerable
    {
        #pragma warning disable 1591
        int Count
        {
            // Dispatch id 11 is the member id that COM late binding uses for Count.
            [DispId(11)]
            get;
        }
        #pragma warning restore 1591
    }
}
