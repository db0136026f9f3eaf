// Stand-in for Java.Interop's JniPeerMembers: the Java class a binding type is bound to and the calls made through
// it. There is no JVM, so a call does nothing (a void method returns, a boolean method answers false and an object
// method answers the null reference, which bindings turn into null), except the few the stand-in carries out (JavaCode).
using System;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(jniPeerTypeName);
            StaticMethods = new JniStaticMethods();
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public sealed unsafe class JniInstanceMethods
        {
            readonly string typeName;

            internal JniInstanceMethods(string typeName)
            {
                this.typeName = typeName;
            }

            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) =>
                default;

            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
                false;

            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
                default;

            public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                JavaCode.Run(typeName, encodedMember, parameters);
            }

            public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
                false;

            public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
                default;

            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
                default;
        }

        public sealed unsafe class JniStaticMethods
        {
            internal JniStaticMethods()
            {
            }

            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
            {
            }
        }
    }
}
