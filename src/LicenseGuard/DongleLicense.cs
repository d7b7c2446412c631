/*
 * Checks and reads a HASP hardware key through the Aladdin.HASP library. Every method opens its
 * own session: it creates a Hasp for a feature, logs in with the scope string set in the
 * constructor, and does its work. It logs out only after a successful login, so no session
 * outlives a call.
 */
using Aladdin.HASP;

namespace LicenseGuard
{
    class DongleLicense
    {
        string scope;
        /// <summary>
        /// 检查授权狗
        /// </summary>
        public HaspStatus LoginDefault()
        {
            // Returns the raw login status so callers can tell why a check failed; IsLicensed
            // reduces it to a bool.
            Hasp hasp = new Hasp(HaspFeature.Default);
            HaspStatus status = hasp.Login(scope);
            if (status == HaspStatus.StatusOk)
            {
                hasp.Logout();
            }
            return status;
        }
        public bool CheckFeature(int FeatureID)
        {
            bool found = false;
            // Reports true only when login to the given feature number succeeds; the status of a
            // failure is discarded.
            Aladdin.HASP.Hasp hasp = new Hasp(HaspFeature.FromFeature(FeatureID));
            HaspStatus status = hasp.Login(scope);
            if (status == HaspStatus.StatusOk)
            {
                found = true;
                hasp.Logout();
            }
            return found;
        }
        /// <summary>
        /// 检查是否连接授权狗
        /// </summary>
        public bool IsLicensed()
        {
            bool found = false;
            if (LoginDefault() == HaspStatus.StatusOk)
            {
                found = true;
            }
            return found;
        }
        /// <summary>
        /// 读取授权狗中的存储信息
        /// </summary>
        public byte ReadConfigByte(int haspFilePos)
        {
            // Returns 0 when login fails, which cannot be told apart from a stored 0.
            byte returnValue = 0;
            Hasp hasp = new Hasp(HaspFeature.Default);
            HaspStatus status = hasp.Login(scope);
            if (status == HaspStatus.StatusOk)
            {
                // Reads from the read-only file, while ReadStatusByte and WriteStatusChar use the
                // read/write file.
                HaspFile file = new HaspFile(hasp.GetFile(HaspFileId.ReadOnly));
                file.FilePos = haspFilePos;
                file.Read(ref returnValue);
                hasp.Logout();
            }
            return returnValue;
        }
        public byte ReadStatusByte(int haspFilePos)
        {
            byte returnValue = 0;
            Hasp hasp = new Hasp(HaspFeature.Default);
            HaspStatus status = hasp.Login(scope);
            if (status == HaspStatus.StatusOk)
            {
                HaspFile file = new HaspFile(hasp.GetFile(HaspFileId.ReadWrite));
                file.FilePos = haspFilePos;
                file.Read(ref returnValue);
                hasp.Logout();
            }
            return returnValue;
        }
        /// <summary>
        /// 写入存储到授权狗
        /// </summary>
        public void WriteStatusChar(int haspFilePos, char value)
        {
            Hasp hasp = new Hasp(HaspFeature.Default);
            HaspStatus status = hasp.Login(scope);
            // A failed login skips the write without any signal to the caller.
            if (status == HaspStatus.StatusOk)
            {
                HaspFile file = new HaspFile(hasp.GetFile(HaspFileId.ReadWrite));
                file.FilePos = haspFilePos;
                file.Write(value);
                hasp.Logout();
            }
        }
        public DongleLicense()
        {
            // The same scope string is passed to every login in this class.
            scope = "<haspscope/>";
        }
    }
}
