/*
 * Declares the COM event contract that a native component raises through IDispatch, plus one
 * delegate per event with matching parameters, so managed handlers can subscribe to the five
 * notifications. Warning 1591, for missing XML documentation on public members, is turned off for
 * these declarations.
 */
#pragma warning disable 1591

namespace STPadCaptLib
{
    using System;
    using System.Runtime.InteropServices;

    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.ComTypes;


    /// <summary>
    /// This is a dispatch-only source interface, so calls arrive by DispId through
    /// IDispatch::Invoke; the DispId values, not the method order or names, must match the
    /// component's type library.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("30C53BC9-DAF3-423A-A283-BFEF408BD0A9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _DSTPadCaptEvents
    {
        /// <summary>
        /// PreserveSig keeps each method's signature as written, with no HRESULT-to-exception
        /// translation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(1)]
        void SensorHotSpotPressed(int nHotSpotId);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(2)]
        void DeviceDisconnected(int nIndex);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(3)]
        void SensorTimeoutOccured(int nPointsCount);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(4)]
        void DisplayScrollPosChanged(int nXPos, int nYPos);
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(5)]
        void SignatureDataReceived(int nXPos, int nYPos, int nPressure, int nTimestamp);
    }
    /// <summary>
    /// ComVisible(false) keeps these managed delegates hidden from COM; each one mirrors the
    /// parameter list of one interface method above.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSTPadCaptEvents_DeviceDisconnectedEventHandler(int nIndex);
    [ComVisible(false)]
    public delegate void _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler(int nXPos, int nYPos);
    [ComVisible(false)]
    public delegate void _DSTPadCaptEvents_SensorHotSpotPressedEventHandler(int nHotSpotId);
    [ComVisible(false)]
    public delegate void _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler(int nPointsCount);
    [ComVisible(false)]
    public delegate void _DSTPadCaptEvents_SignatureDataReceivedEventHandler(int nXPos, int nYPos, int nPressure, int nTimestamp);
}
