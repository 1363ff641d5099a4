/*
 * Marshals as the native record in field order, with strings passed as UTF-16, so the fields below
 * must keep this exact order and these types to match that layout.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The file dialog's settings in the layout of the Windows OPENFILENAME record, filled by
/// UT_Utils.CreateOpenFileName.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public class OpenFileName
{
    /// <summary>
    /// Must hold the record's marshalled byte size, which the dialog reads to tell which layout it
    /// was given.
    /// </summary>
    public int structSize;
    public IntPtr dlgOwner = IntPtr.Zero;
    public IntPtr instance = IntPtr.Zero;
    public string filter;
    public string customFilter;
    public int maxCustFilter;
    public int filterIndex;
    public string file;
    public int maxFile;
    public string fileTitle;
    public int maxFileTitle;
    public string initialDir;
    public string title;
    public int flags;
    public short fileOffset;
    public short fileExtension;
    public string defExt;
    public IntPtr custData = IntPtr.Zero;
    public IntPtr hook = IntPtr.Zero;
    public string templateName;
    public IntPtr reservedPtr = IntPtr.Zero;
    public int reservedInt;
    public int flagsEx;
}
