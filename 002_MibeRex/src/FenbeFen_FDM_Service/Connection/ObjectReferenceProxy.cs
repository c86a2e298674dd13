/*
 * Wraps a remoting transparent proxy in a second proxy so that calls pass through its Invoke. It
 * also wraps, the same way, each transparent proxy that comes back as a method's return value.
 * Wrap builds the first layer and records the value URL.GetSchemeHostPortPart gives for the
 * object's URI. Each proxy wrapped later through Invoke inherits that value. Its ObjRef channel
 * data is reordered so that a URL equal to it comes first, and then the identity's cached channel
 * sink is set to null. Both steps reach non-public remoting members by reflection, looked up once
 * in the static constructor. If a lookup or a Wrap call fails, wrapping turns off and objects pass
 * through unchanged.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.Remoting.Channels;
using FenbeFen_FDM_Service.Connection.ChannelProviders;

namespace FenbeFen_FDM_Service.Connection
{
    class ObjectReferenceProxy : RealProxy, IRemotingTypeInfo
    {
        /// <summary>
        /// Return message that forwards every member to the wrapped message except ReturnValue,
        /// which Invoke replaces with the newly wrapped proxy.
        /// </summary>
        class MethodReturnMessage : IMethodReturnMessage
        {
            IMethodReturnMessage _BaseMethodReturnMessage;
            /// <summary>
            /// Value given at construction, returned instead of the base message's return value.
            /// </summary>
            object _ReturnValue;

            public MethodReturnMessage(IMethodReturnMessage baseMethodReturnMessage, object returnValue)
            {
                _BaseMethodReturnMessage = baseMethodReturnMessage;
                _ReturnValue = returnValue;
            }

            #region IMethodReturnMessage Members

            public Exception Exception
            {
                get 
                {
                    return _BaseMethodReturnMessage.Exception;
                }
            }

            public object GetOutArg(int argNum)
            {
                return _BaseMethodReturnMessage.GetOutArg(argNum);
            }

            public string GetOutArgName(int index)
            {
                return _BaseMethodReturnMessage.GetOutArgName(index);
            }

            public int OutArgCount
            {
                get 
                {
                    return _BaseMethodReturnMessage.OutArgCount;
                }
            }

            public object[] OutArgs
            {
                get 
                {
                    return _BaseMethodReturnMessage.OutArgs;
                }
            }

            public object ReturnValue
            {
                get 
                {
                    return _ReturnValue;
                }
            }

            #endregion

            #region IMethodMessage Members

            public int ArgCount
            {
                get 
                {
                    return _BaseMethodReturnMessage.ArgCount;
                }
            }

            public object[] Args
            {
                get 
                {
                    return _BaseMethodReturnMessage.Args;
                }
            }

            public object GetArg(int argNum)
            {
                return _BaseMethodReturnMessage.GetArg(argNum);
            }

            public string GetArgName(int index)
            {
                return _BaseMethodReturnMessage.GetArgName(index);
            }

            public bool HasVarArgs
            {
                get 
                {
                    return _BaseMethodReturnMessage.HasVarArgs;
                }
            }

            public System.Runtime.Remoting.Messaging.LogicalCallContext LogicalCallContext
            {
                get 
                {
                    return _BaseMethodReturnMessage.LogicalCallContext;
                }
            }

            public System.Reflection.MethodBase MethodBase
            {
                get 
                {
                    return _BaseMethodReturnMessage.MethodBase;
                }
            }

            public string MethodName
            {
                get 
                {
                    return _BaseMethodReturnMessage.MethodName;
                }
            }

            public object MethodSignature
            {
                get 
                {
                    return _BaseMethodReturnMessage.MethodSignature;
                }
            }

            public string TypeName
            {
                get 
                {
                    return _BaseMethodReturnMessage.TypeName;
                }
            }

            public string Uri
            {
                get 
                {
                    return _BaseMethodReturnMessage.Uri;
                }
            }

            #endregion

            #region IMessage Members

            public IDictionary Properties
            {
                get 
                {
                    return _BaseMethodReturnMessage.Properties;
                }
            }

            #endregion

        }

        /// <summary>
        /// Reflection handles for RealProxy's identity object and the Identity type's _channelSink
        /// field, resolved once and shared by all instances.
        /// </summary>
        private static PropertyInfo _IdentityObjectPropertyInfo;
        private static Type _IdentityType;
        private static FieldInfo _IdentityChannelSinkFieldInfo;

        static ObjectReferenceProxy()
        {
            try
            {
                // Lookups by name into non-public runtime members; if _IdentityType comes back
                // null, the GetField call throws and the catch disables wrapping.
                _IdentityObjectPropertyInfo = typeof(RealProxy).GetProperty("IdentityObject", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                _IdentityType = typeof(RealProxy).Assembly.GetType("System.Runtime.Remoting.Identity", false);
                _IdentityChannelSinkFieldInfo = _IdentityType.GetField("_channelSink", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                _Disabled = _IdentityObjectPropertyInfo == null || _IdentityType == null || _IdentityChannelSinkFieldInfo == null;
            }
            catch
            {
                // A failed lookup leaves wrapping off.
                _Disabled = true;
            }
        }

        /// <summary>
        /// Starts at the static constructor's result and is never reset to false afterwards; it is
        /// read and written without locking.
        /// </summary>
        static bool _Disabled;

        /// <summary>
        /// Returns either the argument itself or a transparent proxy backed by a new
        /// ObjectReferenceProxy.
        /// </summary>
        public static object Wrap(object objectReference)
        {
            if (_Disabled)
                return objectReference;

            try
            {
                var realProxy = RemotingServices.GetRealProxy(objectReference);
                // Already wrapped, so returning it avoids stacking a second layer.
                if (realProxy is ObjectReferenceProxy)
                    return objectReference;
                // The cast throws for objects that are not MarshalByRefObject, which lands in the
                // catch below.
                var objectUri = RemotingServices.GetObjectUri((MarshalByRefObject)objectReference);
                // Do not wrap for local objects
                if (objectUri != null)
                {
                    if (objectUri.StartsWith("/") || objectUri.StartsWith("IOR:"))
                        return objectReference;
                }
                return new ObjectReferenceProxy(objectReference, realProxy).GetTransparentProxy();
            }
            catch (Exception)
            {
                // A failure on one object turns wrapping off for every later call, not just this
                // one.
                _Disabled = true;
                return objectReference;
            }
        }

        /// <summary>
        /// Used by Invoke for returned proxies: the new layer takes the parent's preferred part
        /// instead of computing its own and asks for the ObjRef reordering.
        /// </summary>
        private static object _Wrap(object objectReference, ObjectReferenceProxy objectReferenceProxy)
        {
            return new ObjectReferenceProxy(objectReference, RemotingServices.GetRealProxy(objectReference), objectReferenceProxy).GetTransparentProxy();
        }

        /// <summary>
        /// The proxy being wrapped; Invoke, ToString and the type-info members forward to it.
        /// </summary>
        RealProxy _DownlevelRealProxy;
        string _PreferredURLSchemeHostPortPart;
        /// <summary>
        /// Null when the downlevel proxy does not implement IRemotingTypeInfo.
        /// </summary>
        IRemotingTypeInfo _RemotingTypeInfo;

        /// <summary>
        /// Top-level constructor: the base uses the downlevel proxy's proxied type, and the
        /// preferred part comes from this object's own URI, so no reordering is requested.
        /// </summary>
        ObjectReferenceProxy(object objectReference, RealProxy realProxy)
            : base(realProxy.GetProxiedType())
        {
            var objectUri = RemotingServices.GetObjectUri((MarshalByRefObject)objectReference);
            _PreferredURLSchemeHostPortPart = URL.GetSchemeHostPortPart(objectUri);
            _Initialize(objectReference, realProxy, false);
        }

        ObjectReferenceProxy(object objectReference, RealProxy realProxy, ObjectReferenceProxy objectReferenceProxy)
            : base(realProxy.GetProxiedType())
        {
            _PreferredURLSchemeHostPortPart = objectReferenceProxy._PreferredURLSchemeHostPortPart;
            _Initialize(objectReference, realProxy, true);
        }

        private void _Initialize(object objectReference, RealProxy realProxy, bool fixObjRef) 
        {
            _DownlevelRealProxy = realProxy;
            _RemotingTypeInfo = _DownlevelRealProxy as IRemotingTypeInfo;
            // Copies the downlevel proxy's identity object onto this proxy so both share one
            // identity; _FixObjectReference later clears the channel sink through this shared
            // object.
            _IdentityObjectPropertyInfo.SetValue(this, _IdentityObjectPropertyInfo.GetValue(_DownlevelRealProxy, null), null);
            if (fixObjRef)
                _FixObjectReference((MarshalByRefObject)objectReference);
        }

        /// <summary>
        /// Moves the URL equal to the preferred part to the front of its URL array, and moves that
        /// channel-data entry to the first slot that yielded URLs. Example: entries [X with no
        /// URLs, B ["x","p"]] with preferred "p" gives B ["p","x"] and no entry swap, since B is
        /// the first valid entry. Entries [B ["x"], C ["p","y"]] swap B and C.
        /// </summary>
        private void _FixObjectReference(MarshalByRefObject objectReference)
        {
            var objRef = RemotingServices.GetObjRefForProxy(objectReference);
            if (objRef != null)
            {
                var channelDataArray = objRef.ChannelInfo.ChannelData;
                if (channelDataArray != null)
                {
                    bool mustFixObjectReferenceSink = false;
                    int firstValidChannelDataIndex = -1;
                    for (var channelDataIndex = 0; channelDataIndex < channelDataArray.Length; channelDataIndex++)
                    {
                        var urls = Registry.GetURLsFromChannelDataItem(channelDataArray[channelDataIndex]);
                        if (urls != null)
                        {
                            // Remembers the first entry that yields URLs; a later match is swapped
                            // into this slot.
                            if (firstValidChannelDataIndex == -1)
                            {
                                firstValidChannelDataIndex = channelDataIndex;
                            }
                            var index = Array.IndexOf(urls, _PreferredURLSchemeHostPortPart);
                            if (index != -1)
                            {
                                if (index != 0)
                                {
                                    Swap(ref urls[0], ref urls[index]);
                                }
                                if (channelDataIndex != firstValidChannelDataIndex)
                                {
                                    Swap(ref channelDataArray[firstValidChannelDataIndex], ref channelDataArray[channelDataIndex]);
                                }
                                mustFixObjectReferenceSink = true;
                                // Only the first matching entry is moved; later entries are left
                                // as they are.
                                break;
                            }
                        }
                    }
                    // With no match, neither the channel data nor the cached sink is touched.
                    if (mustFixObjectReferenceSink)
                    {
                        _IdentityChannelSinkFieldInfo.SetValue(_IdentityObjectPropertyInfo.GetValue(this, null), null);
                    }
                }
            }
        }

        /// <summary>
        /// Names both layers so the text shows the downlevel proxy and this wrapper.
        /// </summary>
        public override string ToString()
        {
            return _DownlevelRealProxy.ToString() + " wrapped by " + base.ToString();
        }

        /// <summary>
        /// Forwards the call unchanged, then replaces the response only when its return value is a
        /// transparent proxy.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            var response = _DownlevelRealProxy.Invoke(msg);
            var methodReturnMessage = response as IMethodReturnMessage;
            if (methodReturnMessage != null)
            {
                var returnValue = methodReturnMessage.ReturnValue;
                // Only the return value is checked; out arguments and exceptions pass through as
                // the downlevel proxy produced them.
                if (returnValue != null && RemotingServices.IsTransparentProxy(returnValue))
                {
                    // Exceptions from _Wrap are not caught here and reach the caller of the
                    // proxied method.
                    response = new MethodReturnMessage(methodReturnMessage, _Wrap(returnValue, this));
                }
            }
            return response;
        }

        /// <summary>
        /// Checks that the downlevel RealProxy can be used to obtain type info .
        /// </summary>
        private void _ValidateRemotingTypeInfoExistence()
        {
            // Called before each forwarded type-info member, so callers get
            // InvalidOperationException rather than a null dereference.
            if (_RemotingTypeInfo == null)
                throw new InvalidOperationException("Downlevel RealProxy doesn't support IRemotingTypeInfo interface.");
        }

        #region IRemotingTypeInfo Members

        /// <summary>
        /// The LinkDemand checks the immediate caller for Infrastructure permission before
        /// forwarding.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
        public bool CanCastTo(Type fromType, object o)
        {
            _ValidateRemotingTypeInfoExistence();

            return _RemotingTypeInfo.CanCastTo(fromType, o);
        }

        public string TypeName
        {
            [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
            get
            {
                _ValidateRemotingTypeInfoExistence();

                return _RemotingTypeInfo.TypeName;
            }
            [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
            set
            {
                _ValidateRemotingTypeInfoExistence();

                _RemotingTypeInfo.TypeName = value;
            }
        }

        #endregion

        /// <summary>
        /// Exchanges two storage locations in place; called with array elements so the URL and
        /// channel-data arrays are reordered without copying.
        /// </summary>
        public static void Swap<T>(ref T a, ref T b)
        {
            var c = a;
            a = b;
            b = c;
        }
    }
}
