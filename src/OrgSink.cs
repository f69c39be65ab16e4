using System;
using VALRELIO.Runtime.Messaging.Core;
using VALRELIO.Services.DataExchange;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Org.Tex.Services;
using VALRELIO.Org.Biz.Tex.Services;
using VALRELIO.Org.Entities;
using VALRELIO.Runtime.Messaging.Core.Kernel.Channels;
using VALRELIO.Org.ObjectUpdateInterface;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Config.Runtime;
using VALRELIO.Runtime.Messaging.Core.ControlBus;
using VALRELIO.Services.DataExchange.Config;
using VALRELIO.Runtime.Common.Xml;

namespace VALRELIO.Org.Tex.Processor
{
    /// <summary>
    /// Message sink for the trust center that dispatches a DataExchangeMessage on its OpType string
    /// and logs and rethrows failures.
    /// </summary>
    public class OrgSink : IMessageSink
    {
        private static readonly IGTPLog logger = VALRELIOLogManager.GetLogger<OrgSink>();

        #region IMessageSink 成员

        /// <summary>
        /// Nothing is read from the sink configuration.
        /// </summary>
        public void LoadFromConfig(SinkConfig sinkCfg)
        {
            
        }

        public void Process(Message msg)
        {
            logger.WriteTraceLog(LogLevel.Debug, "到达互信中心,互信中心开始处理数据");

            try
            {
                DataExchangeMessage deMsg = msg.Body as DataExchangeMessage;
                IDataTargetService dataTargetService = null;
                IDeptService deptService = null;
                TexOrgInfo texOrgInfo = null;
                // OpType matching is exact and case-sensitive. An unknown value, or a null one,
                // matches no case and does nothing.
                switch (deMsg.OpType)
                { 
                    case "UploadData":
                         deptService = ServiceFactory.GetService<IDeptService>();
                         texOrgInfo = deMsg.DataExchangeContent as TexOrgInfo;

                         // Every OptType other than Insert is treated as an update.
                         if (texOrgInfo.OptType == OprationType.Insert)
                         {
                             deptService.BatchAddOrgUnits(texOrgInfo.DeptList, texOrgInfo.UserList, deMsg.FromPlatformkeyID);
                         }
                         else
                         {
                             deptService.BatchUpdateOrgUnits(texOrgInfo.DeptList, texOrgInfo.UserList, deMsg.FromPlatformkeyID);
                         }

                        break;
                    case "PublishData":
                        dataTargetService = ServiceFactory.GetService<IDataTargetService>();
                        TrustOrgQuery[] publishInfo = deMsg.DataExchangeContent as TrustOrgQuery[];
                        dataTargetService.PublistTrustData(publishInfo, deMsg.FromPlatformkeyID);
                        break;
                    case "DelTrustData":
                        dataTargetService = ServiceFactory.GetService<IDataTargetService>();
                        TrustOrgQuery delInfo = deMsg.DataExchangeContent as TrustOrgQuery;
                        dataTargetService.DeleteTrustData(delInfo, deMsg.FromPlatformkeyID);

                        break;
                    case "SysOrgData":
                         deptService = ServiceFactory.GetService<IDeptService>();
                        TrustDataStatusQuery[] statusInfos = deMsg.DataExchangeContent as TrustDataStatusQuery[];
                        TexOrgInfo[] texInfos = TexOrgUtils.GetTexOrgInfoList(statusInfos, deMsg.FromPlatformkeyID);
                        deMsg.DataExchangeContent = texInfos;
                        // The gathered org data goes back by replacing the message content and
                        // storing the message in the current context under the message type. Add
                        // throws if that key is already present.
                        MessageContext.Current.Items.Add(msg.MessageType, deMsg);
                        break;
                    case "RelieveTrust":
                        TexOrgUtils.RemoveTrustRelation(deMsg.FromPlatformkeyID, deMsg.ToPlatformkeyID);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including a null body or payload from a failed as-cast, ends
                // here, is logged as an error and is rethrown, so the caller sees the failure.
                logger.WriteTraceLog(LogLevel.Error, "开始处理数据" + ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
