/*
 * Supplies a per-thread BinaryFormatter for persisting history state. Its binder strips assembly
 * version tokens from serialized type names, so stored data can bind to whichever matching types
 * are loaded now. The Formatter property builds the formatter lazily and caches it. The binder
 * tries Type.GetType first, then searches the assemblies already loaded in the AppDomain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GarneNo.net.History {
    internal static class DataSerialization {
        /// <summary>
        /// Each thread gets its own formatter, so the null check in Formatter creates one per
        /// thread rather than one per process.
        /// </summary>
        [ThreadStatic]
        private static IFormatter _Formatter;

        public static IFormatter Formatter {
            get {
                if( _Formatter == null ) {
                    _Formatter = new BinaryFormatter();
                    _Formatter.Context = new StreamingContext( StreamingContextStates.Persistence );
                    _Formatter.Binder = new DeserializationBinder();
                }
                return _Formatter;
            }
        }

        private sealed class DeserializationBinder : SerializationBinder {
            /// <summary>
            /// Deletes each " Version=..." fragment together with its trailing comma, including
            /// those inside generic argument lists.
            /// </summary>
            private static void RemoveVersions( ref string s ) {
                for( ;; ) {
                    int startIdx = s.IndexOf( " Version=" );
                    if( startIdx == -1 )
                        break;
                    int endIdx = s.IndexOf( ',', startIdx );
                    if( endIdx != -1 )
                        s = s.Remove( startIdx, endIdx - startIdx + 1 );
                }
            }

            public override Type BindToType( string assemblyName, string typeName ) {
                Type type = null;

                RemoveVersions( ref typeName );

                try {
                    // Try default resolver
                    type = Type.GetType( typeName, false );
                } catch {
                }

                // Fallback: compare only the simple assembly name against loaded assemblies. The
                // loop never breaks, so the result comes from the last assembly with that name,
                // and may be null.
                if( type == null ) {
                    // Get the first part only
                    int commaIdx = assemblyName.IndexOf( ',' );
                    if( commaIdx != -1 )
                        assemblyName = assemblyName.Substring( 0, commaIdx );

                    // Try result assembly in the appdomain
                    foreach( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() ) {
                        if( asm.GetName().Name == assemblyName ) {
                            try {
                                type = asm.GetType( typeName, false );
                            } catch {
                            }
                        }
                    }
                }

                return type;
            }
        }
    }
}
