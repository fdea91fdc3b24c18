/*
 * WCF contract of the log service: Broker sends entries through DropMessage and polls newer ones
 * by id.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Valnezo.Logging
{
    [ServiceContract]
    public interface IBrokerTarget
    {
        [OperationContract]
        void DropMessage(LogMessage message);

        [OperationContract]
        ulong GetLastMessageId();

        [OperationContract]
        Dictionary<ulong, LogMessage> GetMessagesAfter(ulong index);

    }
}
