/*
 * Uses reflection to compare every extern instance method that ProgResCtrlClass declares with the
 * IProgResCtrl method of the same name. The counts must be equal, and each pair must agree in
 * return type, parameter types with their attributes such as in and out, and DispId.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ProgResLib;
using Xunit;

namespace Tests
{
    public class DeclarationTests
    {
        static int DispId(MethodInfo method)
        {
            // A method without DispIdAttribute makes this throw, which fails the test.
            return method.GetCustomAttribute<DispIdAttribute>().Value;
        }

        // The coclass's externs and the interface must agree, or calls through the two differ.
        [Fact]
        public void EveryExternOfTheClassMatchesTheInterface()
        {
            var externs = typeof(ProgResCtrlClass).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => !m.IsSpecialName && (m.GetMethodImplementationFlags() & MethodImplAttributes.InternalCall) != 0)
                .ToArray();
            var declared = typeof(IProgResCtrl).GetMethods();
            Assert.Equal(declared.Length, externs.Length);
            foreach (var method in externs)
            {
                // Single throws when the interface has no method of this name or more than one,
                // and either way the test fails.
                var match = declared.Single(m => m.Name == method.Name);
                Assert.Equal(match.ReturnType, method.ReturnType);
                Assert.Equal(match.GetParameters().Select(p => p.ParameterType + " " + p.Attributes),
                    method.GetParameters().Select(p => p.ParameterType + " " + p.Attributes));
                Assert.Equal(DispId(match), DispId(method));
            }
        }
    }
}
