/*
 * Plain data carried between platforms: an organization snapshot of departments and users tagged
 * with an insert or update kind, plus query records that each name one platform key.
 */
using VALRELIO.Org.ObjectUpdateInterface;

namespace VALRELIO.Org.ObjectUpdateInterface
{
    public enum OprationType
    {
        Insert,
        Update
    }
}

namespace VALRELIO.Org.Entities
{
    public class DeptInfo
    {
        public string DeptName { get; set; }
    }

    public class UserInfo
    {
    }

    public class TexOrgInfo
    {
        public OprationType OptType { get; set; }
        public DeptInfo[] DeptList { get; set; }
        public UserInfo[] UserList { get; set; }
    }

    public class TrustOrgQuery
    {
        public string ToPlatformkeyID { get; set; }
    }

    public class TrustDataStatusQuery
    {
        public string PlatformkeyID { get; set; }
    }
}
