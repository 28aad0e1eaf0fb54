// Stand-in for Visual Studio's shell interop assemblies (Microsoft.VisualStudio.Shell.Interop and
// Microsoft.VisualStudio's VSConstants and ErrorHandler): the interfaces, ids and HRESULT helper the
// data tools package uses.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Shell.Interop
{
    public interface IVsInstalledProduct
    {
        int IdBmpSplash(out uint pIdBmp);

        int OfficialName(out string pbstrName);

        int ProductID(out string pbstrPID);

        int ProductDetails(out string pbstrProductDetails);

        int IdIcoLogoForAboutbox(out uint pIdIco);
    }

    public interface IVsResourceManager
    {
        int LoadResourceString(ref Guid guidPackage, int culture, string resourceId, out string value);
    }

    // Service type under which the host offers its IVsResourceManager.
    public interface SVsResourceManager
    {
    }

    public interface IVsUIHierarchy
    {
        int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut);
    }
}

namespace Microsoft.VisualStudio
{
    public static class VSConstants
    {
        public const int S_OK = 0;

        public static readonly Guid GUID_VSStandardCommandSet97 = new Guid("5EFC7975-14BC-11CF-9B2B-00AA00573819");

        public enum VSStd97CmdID
        {
            Refresh = 222
        }
    }

    public static class ErrorHandler
    {
        public static int ThrowOnFailure(int hr)
        {
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            return hr;
        }
    }
}
