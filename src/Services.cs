/*
 * Keeps organization snapshots and publish relations in static in-memory collections shared by
 * every service instance. DeptService stores a platform's snapshot under its key,
 * DataTargetService records (publisher, receiver) pairs, and GetTexOrgInfoList joins the two to
 * answer a receiver's queries. A snapshot must be stored before it is published, or the lookup
 * throws.
 */
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Org.Entities;
using VALRELIO.Org.Tex.Services;

namespace VALRELIO.Org.Tex.Services
{
    public interface IDeptService
    {
        void BatchAddOrgUnits(DeptInfo[] depts, UserInfo[] users, string platformkeyID);
        void BatchUpdateOrgUnits(DeptInfo[] depts, UserInfo[] users, string platformkeyID);
    }

    public class DeptService : IDeptService
    {
        public void BatchAddOrgUnits(DeptInfo[] depts, UserInfo[] users, string platformkeyID)
        {
            // Dictionary.Add throws ArgumentException when the platform already has a snapshot, so
            // a second insert fails; OptType is not copied and stays at its default, Insert.
            TexOrgUtils.OrgInfos.Add(platformkeyID, new TexOrgInfo { DeptList = depts, UserList = users });
        }

        public void BatchUpdateOrgUnits(DeptInfo[] depts, UserInfo[] users, string platformkeyID)
        {
            // The indexer replaces an existing snapshot or adds a missing one, so an update never
            // fails on an unknown key.
            TexOrgUtils.OrgInfos[platformkeyID] = new TexOrgInfo { DeptList = depts, UserList = users };
        }
    }

    public static class TexOrgUtils
    {
        internal static readonly Dictionary<string, TexOrgInfo> OrgInfos = new();
        internal static readonly HashSet<(string, string)> Publications = new();

        public static TexOrgInfo[] GetTexOrgInfoList(TrustDataStatusQuery[] queries, string platformkeyID)
        {
            // Example: after A publishes to B the pair (A, B) exists, so B querying A gets A's
            // snapshot while C gets nothing; results follow query order.
            return queries.Where(q => Publications.Contains((q.PlatformkeyID, platformkeyID)))
                .Select(q => OrgInfos[q.PlatformkeyID]).ToArray();
        }

        public static void RemoveTrustRelation(string fromPlatformkeyID, string toPlatformkeyID)
        {
            // Both directions are dropped, whichever side ends the trust.
            Publications.Remove((fromPlatformkeyID, toPlatformkeyID));
            Publications.Remove((toPlatformkeyID, fromPlatformkeyID));
        }
    }
}

namespace VALRELIO.Org.Biz.Tex.Services
{
    public interface IDataTargetService
    {
        void PublistTrustData(TrustOrgQuery[] queries, string platformkeyID);
        void DeleteTrustData(TrustOrgQuery query, string platformkeyID);
    }

    public class DataTargetService : IDataTargetService
    {
        public void PublistTrustData(TrustOrgQuery[] queries, string platformkeyID)
        {
            foreach (TrustOrgQuery query in queries)
            {
                TexOrgUtils.Publications.Add((platformkeyID, query.ToPlatformkeyID));
            }
        }

        public void DeleteTrustData(TrustOrgQuery query, string platformkeyID)
        {
            TexOrgUtils.Publications.Remove((platformkeyID, query.ToPlatformkeyID));
        }
    }
}
