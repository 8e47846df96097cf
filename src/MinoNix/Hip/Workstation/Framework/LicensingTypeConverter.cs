/*
 * Turns a LicensingType into the label shown to users.
 */
namespace MinoNix.Hip.Workstation.Framework
{
    public static class LicensingTypeConverter
    {
        public static string ToString(LicensingType licensingType)
        {
            switch (licensingType)
            {
                case LicensingType.ExpiredTrial:
                    return "Expired Trial Version";
                case LicensingType.InTrial:
                    return "Trial Version";
                case LicensingType.Registered:
                    return "Registered Version";
                // Unknown and any other unlisted value read as an expired trial.
                default:
                    return "Expired Trial Version";
            }
        }
    }
}
