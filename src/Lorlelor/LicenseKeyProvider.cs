using System;
using System.ComponentModel;

namespace Lorlelor
{
    /// <summary>
    /// Licence provider named on App. It grants no licence: GetLicense always returns null.
    /// </summary>
    public class LicenseKeyProvider : LicenseProvider
    {
        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return null;
        }
    }
}
