/*
 * Declares COM interop types for a small part of the Excel object model: the Sheets default
 * indexer, the XlWBATemplate constants, Workbooks.Add, and the _Workbook members Saved, Worksheets
 * and SaveCopyAs. ComImport, Guid and TypeIdentifier let the runtime match these declarations to
 * Excel's own COM types by identity. Each call is dispatched to Excel through its DispId. The path
 * is Workbooks.Add to get a workbook, then Worksheets to reach its Sheets, then the indexer to
 * pick one sheet.
 */
using Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The Sheets interface.
    /// </summary>
    [TypeIdentifier]
    [CompilerGenerated]
    [Guid("000208D7-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Sheets : System.Collections.IEnumerable
    {
        #region Methods

        /// <summary>
        /// The _Default.
        /// </summary>
        /// <param name="Index">The Index<see cref="object"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        [IndexerName("_Default")]
        [DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            // DispId 0 makes this the default member. The index is marshaled as a VARIANT, so
            // either a 1-based position or a sheet name can be passed. The sheet comes back as an
            // IDispatch object, so callers must cast it to the interface they need.
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        #endregion
    }

    /// <summary>
    /// Defines the XlWBATemplate.
    /// </summary>
    [TypeIdentifier("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlWBATemplate")]
    public enum XlWBATemplate
    {
        /// <summary>
        /// These are the Excel constants passed as Template to Workbooks.Add. xlWBATWorksheet
        /// creates a workbook with a single worksheet. LCIDConversion(1) on Add inserts the locale
        /// ID as the second unmanaged argument.
        /// </summary>
        xlWBATChart = -4109,
        xlWBATExcel4IntlMacroSheet = 4,
        xlWBATExcel4MacroSheet = 3,
        xlWBATWorksheet = -4167
    }

    /// <summary>
    /// The Workbooks interface.
    /// </summary>
    [TypeIdentifier]
    [DefaultMember("_Default")]
    [CompilerGenerated]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Workbooks : System.Collections.IEnumerable
    {
        #region Methods

        /// <summary>
        /// The Add.
        /// </summary>
        /// <param name="Template">The Template<see cref="object"/>.</param>
        /// <returns>The <see cref="Workbook"/>.</returns>
        [DispId(181)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [LCIDConversion(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Workbook Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Template);

        #endregion
    }

    /// <summary>
    /// The _Workbook interface.
    /// </summary>
    [TypeIdentifier]
    [CompilerGenerated]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [ComImport]
    public interface _Workbook
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether Saved.
        /// </summary>
        [DispId(298)]
        bool Saved
        {
            // Saved reports whether the workbook has unsaved changes. Setting it to true marks the
            // workbook unchanged, so Excel does not prompt to save it on close.
            [DispId(298)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [LCIDConversion(0)]
            get;
            // The setter marks its value with In, so it is passed to Excel only and is not
            // marshaled back.
            [DispId(298)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [LCIDConversion(0)]
            [param: In]
            set;
        }

        /// <summary>
        /// Gets the Worksheets.
        /// </summary>
        [DispId(494)]
        Sheets Worksheets
        {
            // This returns the Sheets interface declared above. SaveCopyAs, declared below, writes
            // a copy to Filename while the open workbook keeps its own file name.
            [DispId(494)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The SaveCopyAs.
        /// </summary>
        /// <param name="Filename">The Filename<see cref="object"/>.</param>
        [DispId(175)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [LCIDConversion(1)]
        void SaveCopyAs([In, Optional, MarshalAs(UnmanagedType.Struct)] object Filename);

        #endregion
    }
}
