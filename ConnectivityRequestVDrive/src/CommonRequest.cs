using System;
using System.Collections.Concurrent;
using Connectivity.Request.Runtime;
using System.Xml.Serialization;
using System.Xml;
using Connectivity.Request.VDrive.Interface;

namespace Connectivity.Request.VDrive
{
    /// <summary>
    /// Abstract IRequest class that defines all common input/output Xml methods for all IRequests
    /// </summary>
    public abstract class CommonRequest<T> : CommonBaseRequest, IRequest
    {
        /// <summary>
        /// Namespace table passed to every Serialize call. Built once per request in the
        /// constructor.
        /// </summary>
        XmlSerializerNamespaces m_xmlSerializerNamespaces = null;

        /// <summary>
        /// One serializer per (type, element name). A serializer built with overrides loads a new
        /// assembly that is never unloaded, so each is built once and reused.
        /// </summary>
        static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> s_elementNameSerializers = new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();
        public CommonRequest()
        {
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
            // default xsi and xsd namespace declarations to the root element. Without it,
            // serialized output gains those attributes.
            m_xmlSerializerNamespaces = new XmlSerializerNamespaces();
            m_xmlSerializerNamespaces.Add(String.Empty, String.Empty);
        }

        /// <summary>
        /// Free slot for the caller's own data. Nothing in this class reads it.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Provides all args specified in a common manner.
        /// This method can be overridden to provide custom args.
        /// </summary>
        /// <returns></returns>
        public virtual RequestEventArgs GetCommonRequestEventArgs()
        {
            // The second argument is null unless the concrete request also implements
            // IVContentSource.
            return new CommonRequestEventArgs(this, this as IVContentSource);
        }
        
        #region IRequest Implementation

        /// <summary>
        /// Fixed IRequest entry point. Override GetCommonRequestEventArgs to change the args, not
        /// this method.
        /// </summary>
        public RequestEventArgs GetRequestEventArgs()
        {
            return GetCommonRequestEventArgs();
        }

        /// <summary>
        /// Validates whether the request can be executed
        /// </summary>
        /// <param name="failureMessage">Validation failure message</param>
        /// <returns></returns>
        public virtual bool Validate(RequestContext rContext, ref string failureMessage)
        {
            return true;
        }

        /// <summary>
        /// The four Xml hooks do nothing by default, so a request with no payload writes and reads
        /// nothing.
        /// </summary>
        public virtual void WriteInputXml(RequestContext rContext, XmlWriter writer) 
        {
        }

        public virtual void WriteOutputXml(RequestContext rContext, XmlWriter writer) 
        {
        }

        public virtual void ReadInputXml(RequestContext rContext, XmlReader reader, long version) 
        {
        }

        public virtual void ReadOutputXml(RequestContext rContext, XmlReader reader, long version) 
        {
        }

        /// <summary>
        /// Fixed IRequest entry point. It only forwards to the abstract Execute.
        /// </summary>
        public void ExecuteRequest(RequestContext rContext)
        {
            Execute(rContext);
        }
        
        public abstract void Execute(RequestContext rContext);

        /// <summary>
        /// Typed result of the request. It is expected to be meaningful only after Execute has run.
        /// </summary>
        public abstract T Result { get; }
        
        public bool ValidateRequest(RequestContext rContext, ref string failureMessage)
        {
            return Validate(rContext, ref failureMessage);
        }

        /// <summary>
        /// The interceptor runs before the subclass's own WriteInputXml on the same writer.
        /// Anything a handler writes therefore comes first in the input document.
        /// </summary>
        public void WriteRequestInputXml(RequestContext rContext, XmlWriter writer)
        {
            // The null check skips the call when no handler is attached. Raising an event with no
            // handlers would throw.
            if (PreWriteInputXml != null)
            {
                PreWriteInputXml(this, new CommonWriteXmlEventArgs(rContext, writer));
            }
            WriteInputXml(rContext, writer);
        }

        /// <summary>
        /// Unlike the input path, output writing raises no interceptor event.
        /// </summary>
        public void WriteRequestOutputXml(RequestContext rContext, XmlWriter writer)
        {
            WriteOutputXml(rContext, writer);
        }

        /// <summary>
        /// The interceptor sees the reader before the subclass does. If a handler advances the
        /// reader, ReadInputXml starts from that new position.
        /// </summary>
        public void ReadRequestInputXml(RequestContext rContext, XmlReader reader, long version)
        {
            if (PreReadInputXml != null)
            {
                PreReadInputXml(this, new CommonReadXmlEventArgs(rContext, reader, version));
            }
            ReadInputXml(rContext, reader, version);
        }

        /// <summary>
        /// Output reading raises no interceptor event.
        /// </summary>
        public void ReadRequestOutputXml(RequestContext rContext, XmlReader reader, long version)
        {
            ReadOutputXml(rContext, reader, version);
        }

        #endregion

        #region Event Interceptors
        /// <summary>
        /// These events are static, so a handler attached once fires for every request of the same
        /// closed CommonRequest&lt;T&gt; type. A handler for one T does not see requests of another
        /// T.
        /// </summary>
        protected static event EventHandler<CommonWriteXmlEventArgs> PreWriteInputXml;
        protected static event EventHandler<CommonReadXmlEventArgs> PreReadInputXml;
        #endregion

        #region XML Serialization Utility Methods

        /// <summary>
        /// Serializes the given object using XmlSerializer into the given xmlWriter.
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="obj"></param>
        public void Serialize(XmlWriter xmlWriter, Object obj)
        {
            // A new serializer is built on every call. Nothing here caches it.
            XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
            xmlSerializer.Serialize(xmlWriter, obj, m_xmlSerializerNamespaces);
        }

        /// <summary>
        /// Deserialies xmlReader into the generic type specified.
        /// </summary>
        /// <typeparam name="TSerialize"></typeparam>
        /// <param name="xmlReader"></param>
        /// <returns></returns>
        public TSerialize Deserialize<TSerialize>(XmlReader xmlReader)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(TSerialize));
            return (TSerialize)xmlSerializer.Deserialize(xmlReader);
        }

        /// <summary>
        /// Serializes the given object using XmlSerializer into the given xmlWriter using a custom element name.
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="obj"></param>
        /// <param name="customElementName">Typically method name</param>
        public void Serialize(XmlWriter xmlWriter, Object obj, string customElementName)
        {
            Type type = obj.GetType();
            XmlSerializer xmlSerializer = s_elementNameSerializers.GetOrAdd(Tuple.Create(type, customElementName), key => new XmlSerializer(type, GetElementNameOverrides(type, customElementName)));
            xmlSerializer.Serialize(xmlWriter, obj, m_xmlSerializerNamespaces);
        }

        /// <summary>
        /// Deserialies xmlReader into the generic type specified using custom element name.
        /// </summary>
        /// <typeparam name="TSerialize"></typeparam>
        /// <param name="xmlReader"></param>
        /// <returns></returns>
        public TSerialize Deserialize<TSerialize>(XmlReader xmlReader, string customElementName)
        {
            XmlAttributeOverrides xmlAttributeOverride = GetElementNameOverrides(typeof(TSerialize), customElementName);
            XmlSerializer xmlSerializer = s_elementNameSerializers.GetOrAdd(Tuple.Create(typeof(TSerialize), customElementName), key => new XmlSerializer(typeof(TSerialize), xmlAttributeOverride));
            return (TSerialize)xmlSerializer.Deserialize(xmlReader);
        }

        /// <summary>
        /// Deserialies xmlReader into an object of the given type.
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Object Deserialize(XmlReader xmlReader, Type type)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            return xmlSerializer.Deserialize(xmlReader);
        }

        /// <summary>
        /// Overrides only the root element name for this one type. The root namespace and the
        /// member mappings are left as declared on the type.
        /// </summary>
        private XmlAttributeOverrides GetElementNameOverrides(Type type, string elementName)
        {
            XmlRootAttribute root = new XmlRootAttribute();
            root.ElementName = elementName;

            XmlAttributes attrs = new XmlAttributes();
            attrs.XmlRoot = root;

            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            overrides.Add(type, attrs);

            return overrides;
        }  
        #endregion


    }

    /// <summary>
    /// Represents default request args provided for all common requests
    /// </summary>
    public class CommonRequestEventArgs : RequestEventArgs
    {
        /// <summary>
        /// The IVContentSource argument may be null, as supplied by GetCommonRequestEventArgs.
        /// </summary>
        public CommonRequestEventArgs(IRequest req, IVContentSource iVDriveIPAddress)
            : base(req)
        {
            IVDriveIPAddress = iVDriveIPAddress;
        }

        public IVContentSource IVDriveIPAddress { get; private set; }
    }

    /// <summary>
    /// Args for the PreWriteInputXml event
    /// </summary>
    public class CommonWriteXmlEventArgs : EventArgs
    {
        /// <summary>
        /// Internal, so only this assembly raises PreWriteInputXml with these args.
        /// </summary>
        internal CommonWriteXmlEventArgs(RequestContext rContext, XmlWriter writer)
        {
            Context = rContext;
            Writer = writer;            
        }
        public RequestContext Context { get; private set; }
        /// <summary>
        /// This is the same writer the request itself writes to next.
        /// </summary>
        public XmlWriter Writer { get; private set; }        
    }

    /// <summary>
    /// Args for the PreReadInputXml event
    /// </summary>
    public class CommonReadXmlEventArgs : EventArgs
    {
        internal CommonReadXmlEventArgs(RequestContext rContext, XmlReader reader, long version)
        {
            Context = rContext;
            Reader = reader;
            RequestVersion = version;
        }
        public RequestContext Context { get; private set; }
        /// <summary>
        /// This is the same reader the request reads from next. Its position after the handler
        /// returns is where ReadInputXml begins.
        /// </summary>
        public XmlReader Reader { get; private set; }
        /// <summary>
        /// The version value passed to ReadRequestInputXml, forwarded unchanged.
        /// </summary>
        public Int64 RequestVersion { get; private set; }
    }
}
