/*
 * Groups a host with its creation time, registration state and rule set as a service contract
 * type, with each accessor marked as an operation. The setters do no checks, so any property may
 * be null or default.
 */
using System;
using System.ServiceModel;

namespace BELROREN.Crawler.Library.Core
{
    [ServiceContract]
    public class HostRegistration
    {
        private Host _host;
        public Host Host
        {
            [OperationContract]
            get { return this._host; }
            [OperationContract]
            set { this._host = value; }
        }

        private DateTime _created;
        public DateTime Created
        {
            [OperationContract]
            get { return this._created; }
            [OperationContract]
            set { this._created = value; }
        }

        private HostRegistrationState _state;
        public HostRegistrationState State
        {
            [OperationContract]
            get { return this._state; }
            [OperationContract]
            set { this._state = value; }
        }

        private RuleSet _ruleSet;
        public RuleSet RuleSet
        {
            [OperationContract]
            get { return this._ruleSet; }
            [OperationContract]
            set { this._ruleSet = value; }
        }
    }
}
