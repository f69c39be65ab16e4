// Stand-in for the messaging runtime that loads sinks, which can't be had: what OrgSink calls, and Host.
using System;
using System.Collections;
using System.Linq;
using VALRELIO.Org.Entities;
using VALRELIO.Org.Tex.Processor;
using VALRELIO.Runtime.Config.Runtime;
using VALRELIO.Services.DataExchange;

namespace VALRELIO.Runtime.Messaging.Core
{
    public interface IMessageSink
    {
        void LoadFromConfig(SinkConfig sinkCfg);
        void Process(Message msg);
    }

    public class Message
    {
        public string MessageType;
        public object Body;
    }

    public class MessageContext
    {
        public static MessageContext Current { get; } = new();
        public IDictionary Items { get; } = new Hashtable();
    }

    public static class Host
    {
        public static object Send(string opType, string from, string to, object content)
        {
            // Items is one process-wide table, so it is emptied first; the reply is then read back
            // under the operation name, giving null if the sink stored nothing there.
            MessageContext.Current.Items.Clear();
            // A fresh sink per call means anything kept between calls lives in TexOrgUtils' static
            // collections.
            OrgSink sink = new OrgSink();
            sink.LoadFromConfig(new SinkConfig());
            sink.Process(new Message { MessageType = opType, Body = new DataExchangeMessage { OpType = opType, FromPlatformkeyID = from, ToPlatformkeyID = to, DataExchangeContent = content } });
            return MessageContext.Current.Items[opType];
        }

        public static void Main()
        {
            Send("UploadData", "A", null, new TexOrgInfo { DeptList = new[] { new DeptInfo { DeptName = "Sales" } } });
            Send("PublishData", "A", null, new[] { new TrustOrgQuery { ToPlatformkeyID = "B" } });
            DataExchangeMessage reply = (DataExchangeMessage)Send("SysOrgData", "B", null, new[] { new TrustDataStatusQuery { PlatformkeyID = "A" } });
            Console.WriteLine(((TexOrgInfo[])reply.DataExchangeContent)[0].DeptList[0].DeptName);
        }
    }
}

namespace VALRELIO.Services.DataExchange
{
    public class DataExchangeMessage
    {
        public string OpType;
        public string FromPlatformkeyID;
        public string ToPlatformkeyID;
        public object DataExchangeContent;
    }
}

namespace VALRELIO.Runtime.Config.Runtime
{
    public class SinkConfig
    {
    }
}

namespace VALRELIO.Runtime.Common.Logging
{
    public enum LogLevel
    {
        Debug,
        Error
    }

    public interface IGTPLog
    {
        void WriteTraceLog(LogLevel level, string text);
    }

    public class VALRELIOLogManager : IGTPLog
    {
        public static IGTPLog GetLogger<T>()
        {
            return new VALRELIOLogManager();
        }

        public void WriteTraceLog(LogLevel level, string text)
        {
            Console.WriteLine(level + ": " + text);
        }
    }
}

namespace VALRELIO.Runtime.Biz.Service
{
    public static class ServiceFactory
    {
        public static T GetService<T>()
        {
            return (T)Activator.CreateInstance(typeof(T).Assembly.GetTypes().First(t => t.IsClass && typeof(T).IsAssignableFrom(t)));
        }
    }
}

namespace VALRELIO.Runtime.Messaging.Core.Kernel.Channels
{
}

namespace VALRELIO.Runtime.Messaging.Core.ControlBus
{
}

namespace VALRELIO.Services.DataExchange.Config
{
}

namespace VALRELIO.Runtime.Common.Xml
{
}
