/*
 * Wraps one OPC client behind a single set of calls that return integers. The client is either a
 * classic Data Access client or an OPC UA client, chosen by the opcType code. A caller sets m_cfg
 * and queues tags with AddVariable. InitMultipleOPCItems then gives each tag a slot in the
 * parallel lists of m_allOPCValues and either builds read arguments or starts subscriptions. In
 * polling mode ReadOPCMultipleValue refills the slots; in subscribe mode the change handlers fill
 * them by matching each notification's state number, and GetValuesAsString returns the slots as
 * JSON. The UA side also resolves display-name paths in the server address space to list folders
 * and to call server methods for files, folders and user rights, reporting failures in m_dncError
 * and text results in m_rawData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Timers;
using OpcLabs.BaseLib;
using OpcLabs.EasyOpc;
using OpcLabs.EasyOpc.UA.OperationModel;
using OpcLabs.EasyOpc.UA.AddressSpace;
using OpcLabs.EasyOpc.DataAccess.OperationModel;
using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.Engine;
using OpcLabs.BaseLib.Diagnostics;
using OpcLabs.BaseLib.ComponentModel;
using OpcLabs.BaseLib.OperationModel;
using Newtonsoft.Json;

/// <summary>
/// After construction at most one of easyDAClient and easyUAClient is set. m_cfg is read by every
/// init, read, browse and method-call path, so it must be assigned before any of them runs.
/// </summary>
internal class OPCClient: IDisposable
{
    /// <summary>
    /// One requested tag. A rangeType of 2 with at least one non-negative bound makes the UA path
    /// ask the server for a one-dimensional index range.
    /// </summary>
    public class TagParam
    {
      public string tag;
      public int rangeType;
      public int beginIndex;
      public int endIndex;
      /// <summary>
      /// The unsigned arguments are cast to int. In the default unchecked context uint.MaxValue
      /// becomes -1, which the range checks and PickupArrayValues treat as "no bound".
      /// </summary>
      public TagParam(string tag, UInt32 rangeType, UInt32 beginIndex, UInt32 endIndex)
      {
       this.tag = tag;
       this.rangeType = (int)rangeType;
       this.beginIndex = (int)beginIndex;
       this.endIndex = (int)endIndex;
      }
    }

    /// <summary>
    /// Settings read during init and before each call. Subscribe is tested again by the read and
    /// unsubscribe calls, so it should keep the value it had at init time.
    /// </summary>
    public class OPCClientConfig
   {
      public string Authentication;

      public string MachineName;

      /// <summary>
      /// For DA this string is used as the server class; for UA it is converted into an endpoint
      /// descriptor before every call.
      /// </summary>
      public string OpcServer;

      public string OpcType;

      public string Password;

      /// <summary>
      /// When User is not blank, it and Password are copied onto the endpoint's user-name token
      /// before each UA call.
      /// </summary>
      public string User;
      public bool Subscribe = false;
   }



    /// <summary>
    /// This lock is static, so it serialises slot writes across every OPCClient in the process, not
    /// just this instance.
    /// </summary>
    protected static object ValueLock = new Object();
    /// <summary>
    /// Filled one entry per tag by UAInitMultipleOPCItems in slot order, then copied into
    /// m_UA_argumentsArray for the batch read.
    /// </summary>
    List<UAReadArguments> m_UA_listArguments = new List<UAReadArguments>();

    public OPCClientConfig m_cfg;

    List<DAReadItemArguments> m_DA_listArguments = new List<DAReadItemArguments>();

    private List<DAItemGroupArguments> m_DA_listSubscrArguments = new List<DAItemGroupArguments>();

    List<EasyUAMonitoredItemArguments> m_UA_listSubscrArguments = new List<EasyUAMonitoredItemArguments>();
    
    private UAReadArguments[] m_UA_argumentsArray;
    
    private DAReadItemArguments[] m_DA_argumentsArray;

    private DAItemGroupArguments[] m_DA_subscrArgumentsArray;

    private EasyUAMonitoredItemArguments[] m_UA_subscrArgumentsArray;

    /// <summary>
    /// Holds the handles from the last subscribe call. It is only checked for null before
    /// unsubscribing.
    /// </summary>
    private int[] m_handleArray;

    /// <summary>
    /// Filled by AddVariable. Its order fixes each slot index and state number.
    /// </summary>
    private List<TagParam> m_allOPCtags = new List<TagParam>();

    private List<string> m_allArrayOPCtags = new List<string>();
 
    private object newDataLock = new Object();

    private bool m_newData;
    
    /// <summary>
    /// Index x in each of its lists refers to the same tag, so every change must keep the lists the
    /// same length and in the same order.
    /// </summary>
    public OPCValue m_allOPCValues = new OPCValue();

    public List<File> m_fileList = new List<File>();
    /// <summary>
    /// Starts true and is cleared only at the end of a DA polling read.
    /// </summary>
    public bool firstRead;
    
    private uint m_opcType;
    private bool isolated;
    /// <summary>
    /// Multiplied by 1000 when forming state numbers, so each client reference owns its own block
    /// of numbers.
    /// </summary>
    public int m_clientRef;
    
    public int m_samplingInterval;
    public int m_uaPublishingInterval;

    private EasyDAClient easyDAClient;
    private EasyUAClient easyUAClient;
   
    public string m_dncError;
    public string m_rawData;
 
    /// <summary>
    /// opcType 1 builds a DA client, 2 builds a UA client, and any other code builds neither. All
    /// interval arguments arrive unsigned and are cast to int.
    /// </summary>
    public OPCClient(uint opcType, uint isolated, uint uaKeepAliveInterval, uint uaSessionTimeout,
        uint uaCloseTimeout, uint uaRetrialDelay, uint SamplingInterval, uint uaPublishingInterval, string uaTrustedEndpoints)
    {
      m_opcType = opcType;
     
      firstRead = true;
      m_clientRef = 0;

      int kAInterval = (int)uaKeepAliveInterval;
      int sTimeout = (int)uaSessionTimeout;
      int cTimeout = (int)uaCloseTimeout;
      int RDelay = (int)uaRetrialDelay;
      m_samplingInterval = (int)SamplingInterval;
      m_uaPublishingInterval = (int)uaPublishingInterval;
      if (m_opcType == 1)
      {
        easyUAClient = null;
        easyDAClient = new EasyDAClient();
      }
      if (m_opcType == 2)
      {


          // These are the shared engine parameters, so the garbage-collection period and the
          // certificate policy set here apply to every UA client in the process, not only this
          // one.
          UASmartEngineParameters smartEngineParameters =
        EasyUAClient.SharedParameters.EngineParameters as UASmartEngineParameters;
            smartEngineParameters.GarbageCollectionPeriod = 1000;
          UAClientServerEngineParameters clientServerEngineParameters =
           EasyUAClient.SharedParameters.EngineParameters as UAClientServerEngineParameters;
          // Stops accepting every server certificate automatically. The endpoints parsed below are
          // added to the policy's trusted endpoint URL list.
          clientServerEngineParameters.CertificateAcceptancePolicy.AcceptAnyCertificate = false;

           if (!string.IsNullOrEmpty(uaTrustedEndpoints))
           {

               // The list is comma-separated: two URLs joined by one comma become two entries.
               // They are added exactly as split, with no trimming of spaces.
               string[] telems = uaTrustedEndpoints.Split(',');


               for (int i = 0; i < telems.Length; i++)
               {


                   clientServerEngineParameters.CertificateAcceptancePolicy.TrustedEndpointUrlStrings.Add(telems[i]);


               }


           }


           easyDAClient = null;
            // A non-isolated client takes its session settings from the static adaptable
            // parameters, so they are set before the client is created and also affect other
            // non-isolated clients. With an isolated value other than 0 or 1, no UA client is
            // created at all.
            if (isolated == 0)
            {
                var sessionParameters = EasyUAClient.AdaptableParameters.SessionParameters as UAClientSessionParameters;
                sessionParameters.KeepAliveInterval = kAInterval;
                sessionParameters.SessionTimeout = sTimeout;
                sessionParameters.CloseTimeout = cTimeout;
                sessionParameters.RetrialDelay = RDelay;

                easyUAClient = new EasyUAClient();
            }

            // An isolated client carries its own parameter set, so it is created first and then
            // configured. Here the retrial delay is set on the monitored-item parameters rather
            // than on the session parameters.
            if (isolated == 1)
            {
                easyUAClient = new EasyUAClient();
                easyUAClient.Isolated = true;
                var sessionParameters = easyUAClient.IsolatedParameters.SessionParameters as UAClientSessionParameters;
                sessionParameters.KeepAliveInterval = kAInterval;
                sessionParameters.SessionTimeout = sTimeout;
                sessionParameters.CloseTimeout = cTimeout;
                easyUAClient.IsolatedParameters.MonitoredItemParameters.RetrialDelay = RDelay;

            }


        }
    }
    /// <summary>
    /// Releases only the client that matches opcType; with any other code nothing is disposed.
    /// </summary>
    public void Dispose()
    {
      if (m_opcType == 1)
      {
        easyDAClient.Dispose();
        GC.SuppressFinalize(this);
      }
      if (m_opcType == 2)
      {
        easyUAClient.Dispose();
        GC.SuppressFinalize(this);
      }

    }

    /// <summary>
    /// Must run after all AddVariable calls and after m_cfg is set. It returns the number of tags,
    /// or 0 for an unknown opcType.
    /// </summary>
    public int InitMultipleOPCItems()
    {
      int res=0;
      if (m_opcType == 1)
         res= DAInitMultipleOPCItems();
      else if (m_opcType == 2)
          res=UAInitMultipleOPCItems();

      return res;
    }
    /// <summary>
    /// Returns 0 on every path; errors for individual tags go into errValue rather than into the
    /// return value.
    /// </summary>
    public int ReadOPCMultipleValue()
    {
      int res=0;
      if (m_opcType == 1)
        res= DAReadMultipleItems();
      else if (m_opcType == 2)
        res= UAReadMultipleItems();

      return res;
    }
    /// <summary>
    /// Both branches only queue the tag. The DA branch returns 1 if building its item arguments
    /// throws ArgumentException.
    /// </summary>
    public int AddVariable(string opcTag, uint rangeType, uint beginIndex, uint endIndex)
    {
      int res=0;
      if (m_opcType == 1)
         res=DAAddVariable(opcTag, rangeType, beginIndex, endIndex);
      else if (m_opcType == 2)
          res= UAAddVariable(opcTag, rangeType, beginIndex, endIndex);

      return res;
    }

    /// <summary>
    /// Returns 0 on every path. It only unsubscribes when subscribe mode is on and handles exist.
    /// </summary>
    public int UnsubscribeMultipleItems()
    {
      int res=0;
      if (m_opcType == 1)
      {
          DAUnSubscribeMultipleItems();
          return res;
      }
      else if (m_opcType == 2)
          UAUnSubscribeMultipleItems();

      return res;
    }

    /// <summary>
    /// UA polling read. It returns at once in subscribe mode, because m_UA_argumentsArray is built
    /// only in polling mode.
    /// </summary>
    private int UAReadMultipleItems()
    {
     OpcLabs.BaseLib.OperationModel.ValueResult[] tagResults;
     
     if (m_cfg.Subscribe)
        return 0;
      // perform reads and store values
      if (m_allOPCValues.value.Count > 0)
      {

         m_allOPCValues.value.Clear();
         m_allOPCValues.errValue.Clear();
         m_allOPCValues.hasValue.Clear();
      }

      Value val;
    
      tagResults = easyUAClient.ReadMultipleValues(m_UA_argumentsArray);
      for (int x = 0; x < tagResults.Length; x++)
      {
        if (tagResults[x].Succeeded)
        {
            // An array is stored whole, one string per element, because any index range was
            // already applied by the server through the read arguments.
            if (tagResults[x].Value.GetType().IsArray)
            {
                val = new Value((System.Array)tagResults[x].Value);
            }

            else
                val = new Value(tagResults[x].Value.ToString());

            m_allOPCValues.value.Add(val);
            m_allOPCValues.errValue.Add("");

            m_allOPCValues.hasValue.Add(1);
         }
         else
        {
            m_allOPCValues.value.Add(new Value(""));
            // Only the innermost exception's message is kept, not the wrapping exception's text or
            // stack trace.
            m_allOPCValues.errValue.Add(tagResults[x].Exception.GetBaseException().Message);
            m_allOPCValues.hasValue.Add(0);
            tagResults[x].Exception = null;
        }
       }

        tagResults = null;
     return 0;

    }
    /// <summary>
    /// DA polling read. It uses the same slot-rebuilding scheme as the UA read and also clears
    /// firstRead.
    /// </summary>
    private int DAReadMultipleItems()
    {
    DAVtqResult[] tagResults;
    
    if (m_cfg.Subscribe)
        return 0;

       if (m_allOPCValues.value.Count > 0)
       {
         m_allOPCValues.value.Clear();
         m_allOPCValues.errValue.Clear();
         m_allOPCValues.hasValue.Clear();
       }


       Value val;
      // perform reads and store values
      tagResults = easyDAClient.ReadMultipleItems(m_DA_argumentsArray);

      for (int x = 0; x < tagResults.Length; x++)
        {
           // Each slot append happens under the static ValueLock, one result at a time.
           lock (ValueLock)
           {
             if (tagResults[x].Succeeded)
             {
                Type entryPosType = tagResults[x].Vtq.GetType();
                // DA read arguments carry no index range, so array values are stored with all
                // their elements.
                if (tagResults[x].Vtq.Value.GetType().IsArray)
                    val = new Value((System.Array)tagResults[x].Vtq.Value);
                else
                    val = new Value(tagResults[x].Vtq.Value.ToString());

                m_allOPCValues.value.Add(val);
                m_allOPCValues.errValue.Add("");

                m_allOPCValues.hasValue.Add(1);

            }
             else
            {
                    m_allOPCValues.value.Add(new Value(""));
                    m_allOPCValues.errValue.Add(tagResults[x].Exception.GetBaseException().Message);
                    m_allOPCValues.hasValue.Add(0);
                    tagResults[x].Exception = null;
                }
           }
        }

       
       tagResults = null;
       firstRead = false;
    return 0;
    }

    /// <summary>
    /// For each queued tag, creates a slot and either read arguments or monitored-item arguments
    /// depending on Subscribe. In subscribe mode it starts the subscription before returning the
    /// tag count.
    /// </summary>
    private int UAInitMultipleOPCItems() 
    {
      int numOfTags;

      numOfTags = m_allOPCtags.Count;
      
      for (int itemNr = 0; itemNr < numOfTags; itemNr++)
      {
        // The state number links notifications back to slots. For example, client ref 2 and tag
        // index 5 give 2005; numbers stay distinct across clients only while each client has fewer
        // than 1000 tags.
        int opcRef =m_clientRef * 1000 + itemNr;
        string serverClass = m_cfg.OpcServer;

        string tag = m_allOPCtags[itemNr].tag;
        int beginIndex= m_allOPCtags[itemNr].beginIndex;
        int endIndex = m_allOPCtags[itemNr].endIndex;
        
       
       // The endpoint is built from the server string on every loop pass. Credentials are attached
       // only when a user name is configured.
       UAEndpointDescriptor endpoint = m_cfg.OpcServer;
       if (!String.IsNullOrWhiteSpace(m_cfg.User))
       {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
       }
  
        // A new slot starts empty, with error text "Not Updated" and hasValue 0, until a read or a
        // notification fills it.
        m_allOPCValues.value.Add(new Value(""));
        m_allOPCValues.errValue.Add("Not Updated");
        m_allOPCValues.hasValue.Add(0);
        m_allOPCValues.opcTags.Add(tag);
        m_allOPCValues.state.Add(opcRef);
        m_allOPCValues.beginIndex.Add(beginIndex);
        m_allOPCValues.endIndex.Add(endIndex);
        if (!m_cfg.Subscribe)
        {
                UAReadArguments m;

                // An index range is sent only for rangeType 2 with at least one bound of 0 or
                // more. For example, begin 3 and end 5 reads elements 3 to 5, while both -1 reads
                // the whole array.
                if ((m_allOPCtags[itemNr].rangeType == 2)
                 && (m_allOPCtags[itemNr].beginIndex >= 0 || m_allOPCtags[itemNr].endIndex >= 0))
                    m = new UAReadArguments(endpoint, tag, UAIndexRangeList.OneDimension(m_allOPCtags[itemNr].beginIndex, m_allOPCtags[itemNr].endIndex));
                else
                    m = new UAReadArguments(endpoint, tag);

                m.EndpointDescriptor = endpoint;

                m_UA_listArguments.Add(m);
        }
        else if (m_cfg.Subscribe)
        {
                // create a subscription elem
                UANodeDescriptor nodeDescriptor = tag;
             

                EasyUAMonitoredItemArguments subscr = new EasyUAMonitoredItemArguments();
                subscr.EndpointDescriptor = endpoint;
                subscr.NodeDescriptor = nodeDescriptor;
                // The server returns this state number in each notification, and UAEventChanged
                // uses it to find the slot.
                subscr.State = opcRef;
                subscr.MonitoringParameters.SamplingInterval = m_samplingInterval;
                subscr.SubscriptionParameters.PublishingInterval = m_uaPublishingInterval;
                // Same range rule as for reads, so subscribed array values also arrive already
                // trimmed by the server.
                if ((m_allOPCtags[itemNr].rangeType == 2)
                 && (m_allOPCtags[itemNr].beginIndex >= 0 || m_allOPCtags[itemNr].endIndex >= 0))
                    subscr.IndexRangeList = UAIndexRangeList.OneDimension(m_allOPCtags[itemNr].beginIndex, m_allOPCtags[itemNr].endIndex);

                m_UA_listSubscrArguments.Add(subscr);
            }




        }

        

        // The arrays are built after the loop, so they hold every tag in slot order.
        if (!m_cfg.Subscribe)
        {
            m_UA_argumentsArray = new UAReadArguments[numOfTags];
            m_UA_argumentsArray = m_UA_listArguments.ToArray();
        }
        else if (m_cfg.Subscribe)
        {

            m_UA_subscrArgumentsArray = new EasyUAMonitoredItemArguments[numOfTags];

            // create array for the subscription service
            m_UA_subscrArgumentsArray = m_UA_listSubscrArguments.ToArray();
            // Subscribing starts here, so notifications can reach the handler before this method
            // returns.
            UASubscribeMultipleItems();


        }
        return numOfTags;

    }
    /// <summary>
    /// DA version of item setup. No index range goes to the server, so subscribed arrays are
    /// trimmed later in DAEventChanged.
    /// </summary>
    private int DAInitMultipleOPCItems()
    {
      // Overwritten on each loop pass with the state number for that tag, using the same formula
      // as the UA path.
      int opcRef=m_clientRef*1000;

      int numOfTags;

      numOfTags = m_allOPCtags.Count;
      
      for (int itemNr = 0; itemNr < numOfTags; itemNr++)
      {
       
        
         opcRef =m_clientRef * 1000 + itemNr;
        string machineName = m_cfg.MachineName;
        string serverClass = m_cfg.OpcServer;

        string tag = m_allOPCtags[itemNr].tag;
        int beginIndex= m_allOPCtags[itemNr].beginIndex;
        int endIndex = m_allOPCtags[itemNr].endIndex;

        m_allOPCValues.value.Add(new Value(""));
        m_allOPCValues.errValue.Add("Not Updated");
        m_allOPCValues.hasValue.Add(0);
        m_allOPCValues.opcTags.Add(tag);
        m_allOPCValues.state.Add(opcRef);
        m_allOPCValues.beginIndex.Add(beginIndex);
        m_allOPCValues.endIndex.Add(endIndex);


       
        if (!m_cfg.Subscribe)
        {
            var m = new DAReadItemArguments();
            m.ServerDescriptor.MachineName = machineName;
            m.ServerDescriptor.ServerClass = serverClass;
            m.ItemDescriptor.ItemId = tag;

            m_DA_listArguments.Add(m);
        }
        else if (m_cfg.Subscribe)
        {
            // create a subscription elem

            var s = new DAItemGroupArguments();
            s.ServerDescriptor.MachineName = machineName;
            s.ServerDescriptor.ServerClass = serverClass;
            s.ItemDescriptor.ItemId = tag;

             // The sampling interval becomes the requested update rate for the DA group, in
             // milliseconds.
             s.GroupParameters.RequestedUpdateRate = m_samplingInterval;
 
             // Carried back in each change notification; DAEventChanged compares it with the state
             // list to find the slot.
             s.State = opcRef;

           
            m_DA_listSubscrArguments.Add(s) ;
        }


      }

      if (!m_cfg.Subscribe)
        {
            // create array for non-subscription read command
            m_DA_argumentsArray = new DAReadItemArguments[numOfTags];

            // create array for reading
            m_DA_argumentsArray = m_DA_listArguments.ToArray();
        }
        else if (m_cfg.Subscribe)
        {
            // create array for the subscription service
            m_DA_subscrArgumentsArray = new EasyDAItemSubscriptionArguments[numOfTags];

            m_DA_subscrArgumentsArray = m_DA_listSubscrArguments.ToArray();
            DASubscribeMultipleItems();


        }
      return numOfTags;
        
      
    }

    /// <summary>
    /// Only queues the tag; nothing reaches the server until InitMultipleOPCItems runs. Always
    /// returns 0.
    /// </summary>
    public int UAAddVariable(string opcTag, UInt32 rangeType, UInt32 beginIndex, UInt32 endIndex)
    {
       m_allOPCtags.Add(new TagParam(opcTag, rangeType, beginIndex, endIndex));

       int numOfTags = m_allOPCtags.Count;
       
       
      return 0;
        
    }

    /// <summary>
    /// The argument object is not kept. Setting its item ID is the step that can throw
    /// ArgumentException, and in that case the tag is not stored and 1 is returned.
    /// </summary>
    public int DAAddVariable(string opcTag, UInt32 rangeType, UInt32 beginIndex, UInt32 endIndex)
    {
        try
        {
            var m = new DAReadItemArguments();
            m.ItemDescriptor.ItemId = opcTag;

            m_allOPCtags.Add(new TagParam(opcTag, rangeType, beginIndex, endIndex));
        }
       catch (ArgumentException) { return 1; }
        return 0;
    }

    /// <summary>
    /// The handler is attached before subscribing, so notifications raised as soon as the items are
    /// subscribed reach it. All monitored items are subscribed in one call.
    /// </summary>
    public void UASubscribeMultipleItems()

    {
        easyUAClient.DataChangeNotification +=
            UAEventChanged;

      m_handleArray = easyUAClient.SubscribeMultipleMonitoredItems(m_UA_subscrArgumentsArray);

    }

    public void DASubscribeMultipleItems()

    {

        // Same order as the UA case: the handler is attached first, then every item group argument
        // is subscribed in one batch.
        easyDAClient.ItemChanged +=
        DAEventChanged;
        m_handleArray = easyDAClient.SubscribeMultipleItems(m_DA_subscrArgumentsArray);

    }


    /// <summary>
    /// Removes every item subscribed through this DA client, not only the items listed in
    /// m_handleArray.
    /// </summary>
    public void DAUnSubscribeMultipleItems()
    
    {
        if ((m_cfg.Subscribe) && (m_handleArray != null))
        {
            easyDAClient.UnsubscribeAllItems();

        }

    }

    /// <summary>
    /// Removes every monitored item of this UA client, under the same subscribe-mode and handle
    /// checks as the DA version.
    /// </summary>
    public void UAUnSubscribeMultipleItems()
    
    {
        if ((m_cfg.Subscribe) && (m_handleArray != null))
        {

          easyUAClient.UnsubscribeAllMonitoredItems();
        }

    }

    /// <summary>
    /// On success, a notification finds its slot by comparing its state number with the state list.
    /// On failure, slots are found by item ID instead, so every slot holding that tag is marked as
    /// failed.
    /// </summary>
    public void DAEventChanged(object sender, EasyDAItemChangedEventArgs args)
    {



        if (args.Succeeded)
        {
            Value val;
            
            for (int x = 0; x < m_allOPCValues.opcTags.Count; x++)
            {
                
                var s = args.Arguments.ItemDescriptor.ItemId;

                var opcRef = (int)args.Arguments.State;
                if (m_allOPCValues.state.ElementAt(x) == opcRef)
                {
                    lock (ValueLock)
                    {
                        if (args.Vtq.ValueType.IsArray)
                        {
                            int beginIndex = m_allOPCValues.beginIndex[x];
                            int endIndex = m_allOPCValues.endIndex[x];
                            // The array is cut down here to the tag's begin and end bounds,
                            // because the DA subscription brings back the whole array.
                            val = new Value(PickupArrayValues((System.Array)args.Vtq.Value, beginIndex, endIndex));
                        }
                        else
                        {
                            // A scalar is stored as the display text of the value.
                            val = new Value(args.Vtq.DisplayValue());
                        }
                        m_allOPCValues.errValue[x] = "";
                        m_allOPCValues.hasValue[x] = 1;
                        m_allOPCValues.value[x] = val;


                    }
                }
            }
        }
        else
        {
            for (int x = 0; x < m_allOPCValues.opcTags.Count; x++)
            {
                var s = args.Arguments.ItemDescriptor.ItemId;

                if (m_allOPCValues.opcTags.ElementAt(x).Equals(s))
                {
                    // Stores the full exception text, including any inner exceptions and the stack
                    // trace, unlike the polling read, which keeps only the base message.
                    m_allOPCValues.errValue[x] = args.Exception.ToString();
                    m_allOPCValues.hasValue[x] = 0;
                    m_allOPCValues.value[x] = new Value("");

                }
            }

        }
    }
    /// <summary>
    /// UA notification handler. It holds the lock on m_allOPCValues for the whole update and also
    /// takes ValueLock for each slot write.
    /// </summary>
    public void UAEventChanged(object sender, EasyUADataChangeNotificationEventArgs args)
    {


        lock (m_allOPCValues)
        {

          // Set on every notification, whether it succeeded or failed.
          m_newData = true;
          if (args.Succeeded)
        {
            Value val;
            
            for (int x = 0; x < m_allOPCValues.opcTags.Count; x++)
            {
                var s = args.Arguments.NodeDescriptor.NodeId.ToString();

                var opcRef = (int)args.Arguments.State;
                if (m_allOPCValues.state.ElementAt(x) == opcRef)
                {
                    var VariableType = args.AttributeData.ValueType.Name;
                    lock (ValueLock)
                    {
                        // An array is stored whole, since the server already applied the index
                        // range set in the monitored-item arguments.
                        if (args.AttributeData.ValueType.IsArray)
                            val = new Value((System.Array)args.AttributeData.Value);

                        else
                            val = new Value(args.AttributeData.Value.ToString());

                        m_allOPCValues.errValue[x] = "";
                        m_allOPCValues.hasValue[x] = 1;
                       
                        m_allOPCValues.value[x] = val;

                        
                    }
                }
            }
        }
        else
        {
            for (int x = 0; x < m_allOPCValues.opcTags.Count; x++)
            {
                var s = args.Arguments.NodeDescriptor.NodeId.ToString();

                var opcRef = (int)args.Arguments.State;
                if (m_allOPCValues.state.ElementAt(x) == opcRef)
                {
                    m_allOPCValues.errValue[x] = args.Exception.ToString();
                    m_allOPCValues.hasValue[x] = 0;
                    m_allOPCValues.value[x] = new Value("");

                }
            }

        }
        }
    }
        /// <summary>
        /// Returns elements from beginIndex to endIndex, both inclusive, as strings; if either
        /// bound is -1, every element is returned. For example, [10,20,30,40] with 1 and 2 gives
        /// ["20","30"], and a begin greater than its end gives an empty array.
        /// </summary>
        private System.Array PickupArrayValues(Array inputArray, int beginIndex, int endIndex)
    {
        bool axisIndexing = (beginIndex == -1 || endIndex == -1) ? true : false;

        List<string> results = new List<string>();
        for (int x = 0; x < inputArray.Length; x++)
        {
            string val = inputArray.GetValue(x).ToString();
            if(axisIndexing || (x >= beginIndex && x <= endIndex))
                results.Add(val);
        }
        return results.ToArray();
    }

    /// <summary>
    /// Serialises every public list of OPCValue as one JSON object with one array per list. The
    /// lock only covers taking the reference; serialisation runs after the lock is released.
    /// </summary>
    public string GetValuesAsString()
    {
        OPCValue retVal;
      
        lock (m_allOPCValues)
        {
           retVal = m_allOPCValues;
        }
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(retVal);
      
        return json;
    }
    /// <summary>
    /// Fills m_fileList with the children of a path and then reads their sizes. The path "\\"
    /// browses the server root; any other path is resolved level by level through display names.
    /// Returns 0 on every path.
    /// </summary>
    public int GetDirList(string dir)
     {
        int errCode = 0;
        OpcLabs.EasyOpc.UA.UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        m_fileList.Clear();
        UANodeElementCollection cellNodes;
        string cellId = "";
        if (dir != "\\")
        {
            List<string> path_elems = new List<string>();
            ParsePath(ref path_elems, dir);
            FindNodeIDFromFullPath(ref path_elems, ref cellId);
            cellNodes = easyUAClient.BrowseDataNodes(endpoint, cellId);
        }
        else
        {
            cellNodes = easyUAClient.BrowseDataNodes(endpoint);
        }

        foreach (UANodeElement d in cellNodes)
        {
            File f = new File();
            var type_id = d.GetType();

            cellId = (string)d.NodeId;
            var disp_name = d.DisplayName;
            // A display name without a dot is treated as a folder and flagged 0x40. A name with a
            // dot is treated as a file, and its size node is its node ID plus ".Size".
            if (!disp_name.Contains("."))

            {
                f.fileType = 0x40;
            }
            else {
                var temp = dir + "\\" + disp_name;
                f.nodeId = (string)d.NodeId + ".Size";
            }
            f.fileName = disp_name;
            m_fileList.Add(f);

        }
        // Runs after the list is complete, so the size reads line up with m_fileList entries by
        // index.
        GetMultipleFileSize();

        return errCode;
     }
    /// <summary>
    /// Batch-reads one size node per entry in m_fileList, in list order. Failed reads leave size at
    /// 0. Any exception, including a size text that is not an integer, stops the loop and is stored
    /// in m_dncError.
    /// </summary>
    private void GetMultipleFileSize()
    {
        OpcLabs.EasyOpc.UA.UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }
        List<UAReadArguments> l_tagArguments = new List<UAReadArguments>();
        foreach (File f in m_fileList)
        {
            var m = new UAReadArguments();
            m.EndpointDescriptor = endpoint;
            m.NodeDescriptor = f.nodeId;

            l_tagArguments.Add(m);
        }
        try
        {
            var tagResults = easyUAClient.ReadMultiple(l_tagArguments.ToArray());
            for (int x = 0; x < tagResults.Length; x++)
            {
                if (tagResults[x].Succeeded)
                {
                    // Int32.Parse accepts only integer text, such as "1024"; anything else throws
                    // and ends the size pass.
                    m_fileList.ElementAt(x).size = Int32.Parse(tagResults[x].AttributeData.Value.ToString());


                }
            }


        }
               catch (Exception e)
               { m_dncError = e.ToString(); }

    }
    /// <summary>
    /// Splits dir into a parent path and a new folder name, finds "CreateDirectory" on the parent
    /// and calls it with that name. For example, "\\A\\B\\New" looks for the method on A/B and
    /// passes "New". Returns 0 on success or 1 on failure.
    /// </summary>
    public int CreateFolder(string dir)
    {
        int errCode = 0;
        m_dncError = "";
        OpcLabs.EasyOpc.UA.UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }


        string objectNodeId = "";
        string methodNodeId = "";
        // The root has no parent that could hold the method, so it is refused with 1.
        if (dir == "\\")
        {
            m_dncError = "error, navigate to \\Sinumerik\\FileSystem\\..\\ node";
            return 1;
        }
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, dir);
        var folder_name = path_elems.ElementAt(path_elems.Count() - 1);
        path_elems.RemoveAt(path_elems.Count() - 1);

        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "CreateDirectory", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }

        try
        {
            object[] v = new object[] { folder_name };
            TypeCode[] vTypes = new TypeCode[] { TypeCode.String };
            var tagResults = easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, v, vTypes);

        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;
    }
    /// <summary>
    /// Finds the copy-from-server method under a fixed methods path and calls it with the file
    /// name. The first output is decoded as UTF-8 text into m_rawData.
    /// </summary>
    public int ReceiveFile( string targetFileName)
    {
        // Removes every "//" pair; for example, "A//b.txt" becomes "Ab.txt".
        targetFileName = targetFileName.Replace("//", "");
        int errCode = 0;
        m_dncError = "";
        m_rawData = "";
        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        string objectNodeId = "";
        string methodNodeId = "";

        string path = "Sinumerik\\Methods\\Filehandling";
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, path);
        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "CopyFileFromServer", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }
        try
        {
            object[] v = new object[] { targetFileName };
            TypeCode[] vTypes = new TypeCode[] { TypeCode.String };
            var tagResults = easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, v, vTypes);
            // If the method returns no outputs, m_rawData stays empty and 0 is returned.
            if (tagResults.Length != 0)
            {

                byte[] returned_bytes = (byte[])tagResults[0];
                m_rawData = Encoding.UTF8.GetString(returned_bytes);


            }


        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;
    }


    /// <summary>
    /// Renames a file inside its own folder. oldName gives the file node and its parent; that
    /// parent is both the target folder and the object holding "MoveOrCopy". Only the last element
    /// of newName is used, so "\\A\\x.txt" with "y.txt" targets A/y.txt.
    /// </summary>
    public int RenameFile(string oldName, string newName)
    {
        int errCode = 0;
        m_dncError = "";
        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        string objectNodeId = "";
        string methodNodeId = "";
        string fileNodeId = "";
        string newFolderNodeId = "";
        if (oldName == "\\")
        {
            m_dncError = "error, navigate to \\Sinumerik\\FileSystem\\..\\ node";
            return 1;
        }
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, oldName);
        errCode = FindNodeIDFromFullPath(ref path_elems, ref fileNodeId);

        if (errCode > 0)
        {
            return errCode;
        }

        // Dropping the last element turns the file path into its folder path.
        path_elems.RemoveAt(path_elems.Count() - 1);
        errCode = FindNodeIDFromFullPath(ref path_elems, ref newFolderNodeId);

        if (errCode > 0)
        {
            return errCode;
        }


        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "MoveOrCopy", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }


        // Overwrite is fixed to false, so what happens when the target name already exists is left
        // to the server.
        bool overwrite = false;
        List<string> pathElements = new List<string>();
        ParsePath(ref pathElements, newName);
        var fileName = pathElements.ElementAt(pathElements.Count() - 1);
        UANodeId fileNodeID = new UANodeId(fileNodeId);
        UANodeId targetDirNodeId = new UANodeId(newFolderNodeId);


        try
        {
            object[] v = new object[] { fileNodeID, targetDirNodeId, overwrite, fileName };
            TypeCode[] vTypes = new TypeCode[] { TypeCode.Object, TypeCode.Object, TypeCode.Boolean, TypeCode.String };
            var tagResults = easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, v, vTypes);

        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;

    }

    /// <summary>
    /// Encodes the text as ASCII, so any character outside ASCII is sent as '?'. Then it calls the
    /// copy-to-server method with the name, the bytes and the overwrite flag.
    /// </summary>
    public int SendFile(string targetFileName, string rawData, bool overwrite)
    {
        var len = rawData.Length;
        int errCode = 0;
        m_dncError = "";
        byte[] rawbytes = Encoding.ASCII.GetBytes(rawData);
        targetFileName = targetFileName.Replace("//", "");
        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        string objectNodeId = "";
        string methodNodeId = "";

        string path = "Sinumerik\\Methods\\Filehandling";
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, path);
        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "CopyFileToServer", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }

        try
        {
            object[] v = new object[] { targetFileName, rawbytes, overwrite };
            // Here the argument types are passed as Type objects instead of TypeCode values, so
            // the byte array goes with its own array type.
            Type[] vTypes = new Type[] { targetFileName.GetType(), rawbytes.GetType(), overwrite.GetType() };
            easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, v, vTypes);

        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;

    }

    /// <summary>
    /// Resolves the node for path, finds "Delete" on its parent folder and calls it with the node
    /// ID. The same steps apply whether the last element is a file or a folder.
    /// </summary>
    internal int DeleteFile(string path)
    {
        int errCode = 0;
        m_dncError = "";
        path = path.Replace("//", "");
        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        string objectNodeId = "";
        string methodNodeId = "";
        string fileNodeId = "";
        if (path == "\\")
        {
            m_dncError = "error, navigate to \\Sinumerik\\FileSystem\\..\\ node";
            return 1;
        }
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, path);



        var is_file = path_elems.ElementAt(path_elems.Count() - 1).Contains(".");

        errCode = FindNodeIDFromFullPath(ref path_elems, ref fileNodeId);


        if (errCode > 0)
        {
            return errCode;
        }

        // Dropping the last element turns the path into the parent folder path where the Delete
        // method is looked up.
        path_elems.RemoveAt(path_elems.Count() - 1);

        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "Delete", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }

        UANodeId nodeId = new UANodeId(fileNodeId);

        try
        {
            object[] nodeToDelete = new object[] { nodeId };
            TypeCode[] vTypes = new TypeCode[] { TypeCode.Object };
            easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, nodeToDelete, vTypes);

        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;

    }

    /// <summary>
    /// Splits on backslashes only, skips empty parts and appends to the given list without clearing
    /// it. For example, "\\A\\\\B\\" adds "A" and "B".
    /// </summary>
    private void ParsePath(ref List<string> pathElements, string path)

    {
        var separators = new char[] { '\\' };
        var split_list = path.Split(separators);
        foreach (string s in split_list)
        {
            if (!string.IsNullOrEmpty(s))
            {
                pathElements.Add(s);
            }
        }

    }


    /// <summary>
    /// Walks the tree one level per element, matching display names exactly. It starts at the root
    /// when nodeId is empty, otherwise at nodeId. It returns 1 if a level has no match, leaving
    /// nodeId at the last match; an empty element list also returns 1.
    /// </summary>
    private int FindNodeIDFromFullPath(ref List<string> pathElements, ref string nodeId)
    {
        int errCode = 0;

        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }
        var found = false;
        foreach (string s in pathElements)
        {

            UANodeElementCollection cellNodes;
            // Each match replaces nodeId, so the next level is browsed under the node just found.
            if (String.IsNullOrEmpty(nodeId))
            {
                cellNodes = easyUAClient.BrowseDataNodes(endpoint);
            }
            else
            {
                cellNodes = easyUAClient.BrowseDataNodes(endpoint, nodeId);
            }

            found = false;
            foreach (UANodeElement ne in cellNodes)
            {
                if (ne.DisplayName == s)
                {
                    nodeId = (string)ne.NodeId;
                    found = true;
                    break;

                }
            }
            if (!found)
            {
                break;
            }
        }

        if (!found) { errCode = 1; }
        return errCode;
    }
    /// <summary>
    /// Walks the path in the same way to find the object node, then browses that node's methods for
    /// an exact name match. It starts at the root only when objectNodeId is empty. On failure it
    /// sets m_dncError and returns 1.
    /// </summary>
    private int FindMethodNodeIDFromFullPath(ref List<string> pathElements, string methodName, ref string objectNodeId, ref string methodNodeId)
    {
        int errCode = 0;

        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }
        var found = false;
        UANodeElementCollection cellNodes;
        string displayName = "";
        foreach (string s in pathElements)
        {
            displayName = s;
            {
                if (String.IsNullOrEmpty(objectNodeId))
                {
                    cellNodes = easyUAClient.BrowseDataNodes(endpoint);
                }
                else
                {
                    cellNodes = easyUAClient.BrowseDataNodes(endpoint, objectNodeId);
                }

                found = false;
                foreach (UANodeElement ne in cellNodes)
                {
                    if (ne.DisplayName == s)
                    {
                        objectNodeId = (string)ne.NodeId;
                        found = true;
                        break;

                    }
                }
            }
            if (!found)
            {
                break;
            }
        }
        // An empty element list also ends here with an empty display name in the message.
        if ((!found) || (String.IsNullOrEmpty(objectNodeId)))
        {
            m_dncError = "Could not find a parent object node id: " + displayName + " for method: " + methodName;
            errCode = 1;
            return errCode;
        }

        found = false;
        cellNodes = easyUAClient.BrowseMethods(endpoint, objectNodeId);
        foreach (UANodeElement ne in cellNodes)
        {
            var displayName2 = ne.DisplayName;
            if (methodName == displayName2)
            {
                methodNodeId = (string)ne.NodeId;
                found = true;
                break;

            }
        }
        if (!found)
        {
            m_dncError = "Could not find a method node id for method: " + methodName;
            errCode = 1;
        }
        return errCode;

    }

        /// <summary>
        /// Finds "GetUserAccessRights" under a fixed methods path, calls it with the user name and
        /// stores the first output's text in m_rawData.
        /// </summary>
        public int GetUserAccessRights(string userName)
    {
        int errCode = 0;
        m_dncError = "";
        m_rawData = "";
        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        string objectNodeId = "";
        string methodNodeId = "";

        string path = "Sinumerik\\Methods";
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, path);
        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "GetUserAccessRights", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }
        try
        {
            object[] v = new object[] { userName };
            TypeCode[] vTypes = new TypeCode[] { TypeCode.String };
            var tagResults = easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, v, vTypes);
            // An empty output array makes this index throw; the catch below turns that into error
            // 1.
            m_rawData = tagResults[0].ToString();


        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;
    }
    /// <summary>
    /// Same pattern as GetUserAccessRights, but it calls "GiveUserAccess" with the user name and
    /// the rights text.
    /// </summary>
    public int GiveUserAccessRights(string userName, string accessRights)
    {
        int errCode = 0;
        m_dncError = "";
        m_rawData = "";
        UAEndpointDescriptor endpoint = m_cfg.OpcServer;
        if (!String.IsNullOrWhiteSpace(m_cfg.User))
        {
            endpoint.UserIdentity.UserNameTokenInfo.UserName = m_cfg.User;
            endpoint.UserIdentity.UserNameTokenInfo.Password = m_cfg.Password;
        }

        string objectNodeId = "";
        string methodNodeId = "";

        string path = "Sinumerik\\Methods";
        List<string> path_elems = new List<string>();
        ParsePath(ref path_elems, path);
        errCode = FindMethodNodeIDFromFullPath(ref path_elems, "GiveUserAccess", ref objectNodeId, ref methodNodeId);

        if (errCode > 0)
        {
            return errCode;
        }
        try
        {
            object[] v = new object[] { userName, accessRights };
            TypeCode[] vTypes = new TypeCode[] { TypeCode.String, TypeCode.String };
            var tagResults = easyUAClient.CallMethod(endpoint, objectNodeId, methodNodeId, v, vTypes);
            m_rawData = tagResults[0].ToString();



        }
        catch (Exception e)
        {
            m_dncError = e.ToString();
            errCode = 1;
        }
        return errCode;
    }
/// <summary>
/// Holds one string for a scalar, or one string per element for an array.
/// </summary>
public class Value
    {
      public List<string> val = new List<string>();
      
      public Value(string val)
        {
            this.val.Add(val);
        }
        public Value(System.Array arr)
        {
            List<string> strList = new List<string>();
            foreach(var element in arr)
            {
                // Convert.ToString turns a null element into an empty string rather than throwing.
                string str = System.Convert.ToString(element);
                strList.Add(str);
            }
            val   = strList;
        }
    }
    /// <summary>
    /// Slot storage. Init fills all seven lists together, reads rebuild value, errValue and
    /// hasValue in slot order, and handlers overwrite single slots in place.
    /// </summary>
    public class OPCValue
    {
        public List<Value> value;
        public List<string> opcTags;
        public List<string> errValue;
        /// <summary>
        /// 1 when the slot holds a fresh value, 0 when it is unread or failed.
        /// </summary>
        public List<int> hasValue;
        /// <summary>
        /// Holds each slot's state number; notifications are matched against this list.
        /// </summary>
        public List<int> state;
        public List<int> beginIndex;
        public List<int> endIndex;

        public OPCValue()
        {
            value = new List<Value>();
            opcTags = new List<string>();
            errValue = new List<string>();
            hasValue = new List<int>();
            state = new List<int>();
            beginIndex = new List<int>();
            endIndex = new List<int>();
        }
    }

    /// <summary>
    /// One directory entry. fileType stays 0 for entries with a dot in their name, and nodeId stays
    /// empty for folders.
    /// </summary>
    public class File
    {
        public int fileType;
        public string fileName;
        public int size;
        public string nodeId;
        
        public File() {
            fileType = 0;
            fileName = "";
            size = 0;
            nodeId = "";
        }

     }
    /// <summary>
    /// Registers an embedded licence resource with the library's licensing manager. It returns
    /// false on any exception instead of throwing.
    /// </summary>
    public static bool RegisterManagedResource()
    {
      string signatureResourceName = "OPCWrapper.OPCLicense.Key-Permanent-WebForm-1999352756-20211116.bin";
      try 
        { 
      LicensingManagement.Instance.RegisterManagedResourceWithExistenceCheck("QuickOPC", "Multipurpose",
            System.Reflection.Assembly.GetExecutingAssembly(), signatureResourceName);
        }
     catch(Exception)
        { 
         return false;
        }

    
      return true;
        }
}
