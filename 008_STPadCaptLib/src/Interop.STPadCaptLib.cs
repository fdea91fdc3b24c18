/*
 * Receives the pad's events through the _DSTPadCaptEvents interface and forwards each call to the
 * matching public delegate field when one is set. Calls that arrive while their delegate is null
 * are silently dropped. The object only carries handlers from the event source to .NET code and
 * keeps no other state besides the cookie.
 */
namespace STPadCaptLib
{
    /// <summary>
    /// FHidden keeps the type out of type library browsers, and ClassInterfaceType.None means no
    /// class interface is generated, so COM sees the object only through _DSTPadCaptEvents.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DSTPadCaptEvents_SinkHelper : _DSTPadCaptEvents
    {
        /// <summary>
        /// Each handler field is public and may hold a multicast delegate; all its targets run in
        /// order, and an exception from one skips the rest and propagates to the event caller.
        /// </summary>
        public STPadCaptLib._DSTPadCaptEvents_SensorHotSpotPressedEventHandler m_SensorHotSpotPressedDelegate;
        public STPadCaptLib._DSTPadCaptEvents_DeviceDisconnectedEventHandler m_DeviceDisconnectedDelegate;
        public STPadCaptLib._DSTPadCaptEvents_SensorTimeoutOccuredEventHandler m_SensorTimeoutOccuredDelegate;
        public STPadCaptLib._DSTPadCaptEvents_DisplayScrollPosChangedEventHandler m_DisplayScrollPosChangedDelegate;
        public STPadCaptLib._DSTPadCaptEvents_SignatureDataReceivedEventHandler m_SignatureDataReceivedDelegate;
        
        /// <summary>
        /// The constructor sets this to zero; nothing in this class reads or changes it afterwards.
        /// </summary>
        public int m_dwCookie;
        
        #region _DSTPadCaptEvents Members
        public void SensorHotSpotPressed(int hotSpotId)
        {
            if (this.m_SensorHotSpotPressedDelegate != null)
            {
                this.m_SensorHotSpotPressedDelegate(hotSpotId);
                return;
            }

        }
        public void DeviceDisconnected(int deviceIndex)
        {
            if (this.m_DeviceDisconnectedDelegate != null)
            {
                this.m_DeviceDisconnectedDelegate(deviceIndex);
                return;
            }

        }
        public void SensorTimeoutOccured(int timeoutValue)
        {
            if (this.m_SensorTimeoutOccuredDelegate != null)
            {
                this.m_SensorTimeoutOccuredDelegate(timeoutValue);
                return;
            }

        }
        public void DisplayScrollPosChanged(int xPos, int yPos)
        {
            if (this.m_DisplayScrollPosChangedDelegate != null)
            {
                this.m_DisplayScrollPosChangedDelegate(xPos, yPos);
                return;
            }

        }
        /// <summary>
        /// All four values are passed to the handler unchanged.
        /// </summary>
        public void SignatureDataReceived(int x, int y, int pressure, int timestamp)
        {
            if (this.m_SignatureDataReceivedDelegate != null)
            {
                this.m_SignatureDataReceivedDelegate(x, y, pressure, timestamp);
                return;
            }

        }
        #endregion
        /// <summary>
        /// Being internal, only code in this assembly can create sinks; every field starts at zero
        /// or null.
        /// </summary>
        internal _DSTPadCaptEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_SensorHotSpotPressedDelegate = null;
            m_DeviceDisconnectedDelegate = null;
            m_SensorTimeoutOccuredDelegate = null;
            m_DisplayScrollPosChangedDelegate = null;
            m_SignatureDataReceivedDelegate = null;
        }
    }
}
