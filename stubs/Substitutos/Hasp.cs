// Stand-in for the HASP hardware key runtime (Aladdin.HASP), a Windows driver and a USB device that
// can't be had here. The key check stays in force: it always answers that no key is connected.
using System;

namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        HaspNotFound = 7
    }

    public struct HaspFeature
    {
        public static HaspFeature ProgNumDefault
        {
            get { return new HaspFeature(); }
        }
    }

    public class Hasp : IDisposable
    {
        public const string KeyInfo = "keyinfo";

        public Hasp(HaspFeature feature)
        {
        }

        public HaspStatus Login(byte[] vendorCode)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            return HaspStatus.HaspNotFound;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus Logout()
        {
            return HaspStatus.HaspNotFound;
        }

        public void Dispose()
        {
        }
    }
}
