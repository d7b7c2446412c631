// Stand-in for the Aladdin HASP dongle API (Aladdin.HASP), with only the members that
// LicenseGuard.DongleLicense uses. No dongle is attached here: Login never answers
// StatusOk, so DongleLicense reads 0 and the dongle checks stay unmet.

namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        HaspNotFound = 7
    }

    public enum HaspFileId
    {
        ReadWrite,
        ReadOnly
    }

    public struct HaspFeature
    {
        public static HaspFeature Default
        {
            get { return new HaspFeature(); }
        }

        public static HaspFeature FromFeature(int feature)
        {
            return new HaspFeature();
        }
    }

    public class Hasp
    {
        public Hasp(HaspFeature feature)
        {
        }

        // No dongle is attached, whatever the scope.
        public HaspStatus Login(string scope)
        {
            return HaspStatus.HaspNotFound;
        }

        public void Logout()
        {
        }

        public HaspFile GetFile(HaspFileId fileId)
        {
            return new HaspFile();
        }
    }

    public class HaspFile
    {
        internal HaspFile()
        {
        }

        public HaspFile(HaspFile file)
        {
        }

        public int FilePos { get; set; }

        public void Read(ref byte value)
        {
        }

        public void Write(char value)
        {
        }
    }
}
