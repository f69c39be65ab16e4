/*
 * Exercises the organization sink end to end through Host.Send: it uploads a snapshot, publishes
 * it, and checks what other platforms receive when they ask for platform A's data. The helpers fix
 * the sender and operation names, and the collections they touch are static, so state persists
 * across calls and tests.
 */
using System;
using System.IO;
using VALRELIO.Org.Entities;
using VALRELIO.Org.ObjectUpdateInterface;
using VALRELIO.Runtime.Messaging.Core;
using VALRELIO.Services.DataExchange;
using Xunit;

namespace VALRELIO.Org.Tex.Processor.Tests
{
    public class OrgSinkTests
    {
        private static void Upload(string platform, OprationType optType, string deptName)
        {
            Host.Send("UploadData", platform, null, new TexOrgInfo { OptType = optType, DeptList = new[] { new DeptInfo { DeptName = deptName } } });
        }

        private static TexOrgInfo[] Sync(string asker)
        {
            object reply = Host.Send("SysOrgData", asker, null, new[] { new TrustDataStatusQuery { PlatformkeyID = "A" } });
            return (TexOrgInfo[])((DataExchangeMessage)reply).DataExchangeContent;
        }

        [Fact]
        public void PublishedOrgSyncsUntilWithdrawnOrRelieved()
        {
            TrustOrgQuery[] toB = { new TrustOrgQuery { ToPlatformkeyID = "B" } };
            Upload("A", OprationType.Insert, "Sales");
            Host.Send("PublishData", "A", null, toB);
            Assert.Equal("Sales", Sync("B")[0].DeptList[0].DeptName);
            // C was never a publication target, so its query is filtered out.
            Assert.Empty(Sync("C"));
            Upload("A", OprationType.Update, "Support");
            Assert.Equal("Support", Sync("B")[0].DeptList[0].DeptName);
            Host.Send("DelTrustData", "A", null, toB[0]);
            Assert.Empty(Sync("B"));
            Host.Send("PublishData", "A", null, toB);
            // Relieving from B's side is expected to end A's publication to B as well.
            Host.Send("RelieveTrust", "B", "A", null);
            Assert.Empty(Sync("B"));
        }

        [Fact]
        public void SecondInsertIsLoggedAsErrorAndThrown()
        {
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            // Platform D keeps this test clear of A's stored snapshot.
            Upload("D", OprationType.Insert, "Sales");
            Assert.Throws<ArgumentException>(() => Upload("D", OprationType.Insert, "Twice"));
            Assert.Contains("Error: 开始处理数据System.ArgumentException", log.ToString());
        }
    }
}
