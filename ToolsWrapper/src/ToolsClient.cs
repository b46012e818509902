/*
 * Reads one version-resource field of a file and hands it back as text. Callers pick the field
 * with a FILEVERSIONINFO value, which may come from a plain integer cast to the enum. The method
 * reports success or failure through its bool result, and the ref string carries either the field
 * or an error message. Dispose only marks the instance as disposed.
 */
using System;
using System.Diagnostics;

public class ToolsClient : IDisposable
{
    /// <summary>
    /// Values start at 1 and rise by one in declaration order, from 1 for ProductName to 18 for
    /// FilePrivatePart. For example, an integer 17 from a caller selects FileMajorPart. Inserting a
    /// member mid-list shifts every value after it.
    /// </summary>
    public enum FILEVERSIONINFO : ushort
    {
        ProductName = 1,
        PrivateBuild,
        OriginalFilename,
        LegalTrademarks,
        LegalCopyright,
        Language,
        ProductVersion,
        SpecialBuild,
        InternalName,
        FileVersion,
        FileName,
        FileDescription,
        CompanyName,
        Comments,
        FileBuildPart,
        FileMinorPart,
        FileMajorPart, 
        FilePrivatePart
    }

    protected static Object connectLock = new Object();

    /// <summary>
    /// Any exception from reading the file, such as a missing path, is caught here. In that case
    /// the method returns false and puts the exception message into outParam, so the caller must
    /// check the result before treating outParam as data.
    /// </summary>
    public bool GetFileVersionInfo(string fileName, FILEVERSIONINFO infoType, ref string outParam)
    {
        try
        {
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(fileName);

            // A value outside 1..18 matches no case, so outParam keeps what the caller passed in
            // and the method still returns true.
            switch (infoType)
            {
                case FILEVERSIONINFO.ProductName:
                    outParam = fvi.ProductName;
                    break;
                case FILEVERSIONINFO.PrivateBuild:
                    outParam = fvi.PrivateBuild;
                    break;
                case FILEVERSIONINFO.OriginalFilename:
                    outParam = fvi.OriginalFilename;
                    break;
                case FILEVERSIONINFO.LegalTrademarks:
                    outParam = fvi.LegalTrademarks;
                    break;
                case FILEVERSIONINFO.LegalCopyright:
                    outParam = fvi.LegalCopyright;
                    break;
                case FILEVERSIONINFO.Language:
                    outParam = fvi.Language;
                    break;
                case FILEVERSIONINFO.ProductVersion:
                    outParam = fvi.ProductVersion;
                    break;
                case FILEVERSIONINFO.SpecialBuild:
                    outParam = fvi.SpecialBuild;
                    break;
                case FILEVERSIONINFO.InternalName:
                    outParam = fvi.InternalName;
                    break;
                case FILEVERSIONINFO.FileVersion:
                    outParam = fvi.FileVersion;
                    break;
                case FILEVERSIONINFO.FileName:
                    outParam = fvi.FileName;
                    break;
                case FILEVERSIONINFO.FileDescription:
                    outParam = fvi.FileDescription;
                    break;
                case FILEVERSIONINFO.CompanyName:
                    outParam = fvi.CompanyName;
                    break;
                case FILEVERSIONINFO.Comments:
                    outParam = fvi.Comments;
                    break;
                case FILEVERSIONINFO.FileBuildPart:
                    outParam = fvi.FileBuildPart.ToString();
                    break;
                case FILEVERSIONINFO.FileMinorPart:
                    outParam = fvi.FileMinorPart.ToString();
                    break;
                case FILEVERSIONINFO.FileMajorPart:
                    outParam = fvi.FileMajorPart.ToString();
                    break;
                case FILEVERSIONINFO.FilePrivatePart:
                    outParam = fvi.FilePrivatePart.ToString();
                    break;
            }
        }
        catch (Exception ex)
        {
            outParam = ex.Message;
            return false;
        }
        return true;
    }

    #region IDisposable Support
    /// <summary>
    /// No resources are held, so disposing only sets this flag; repeated calls after the first do
    /// nothing.
    /// </summary>
    private bool disposedValue; // To detect redundant calls

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }


    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
        // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
