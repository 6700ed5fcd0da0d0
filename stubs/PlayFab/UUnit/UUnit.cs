/*
 * Stand-in for the PlayFab SDK's small test framework (UUnit) that UnityIncrementalTestRunner in src
 * drives: a suite gathers every public parameterless method whose name starts with "Test" on the
 * non-abstract subclasses of a test-case type, runs one test per call and keeps the tally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PlayFab.UUnit
{
    /// <summary>
    /// Empty here; the SDK's test case base also supplies set-up and tear-down hooks and assertion
    /// helpers that this stub lacks.
    /// </summary>
    public abstract class UUnitTestCase
    {
    }

    public class UUnitTestResult
    {
        public int Passed;
        public int Failed;
        public int Skipped;
        public readonly List<string> Failures = new List<string>();

        public string Summary()
        {
            string summary = string.Format("{0} tests run: {1} passed, {2} failed, {3} skipped", Passed + Failed + Skipped, Passed, Failed, Skipped);
            return Failures.Count == 0 ? summary : summary + "\n" + string.Join("\n", Failures);
        }
    }

    public class UUnitTestSuite
    {
        private readonly Queue<MethodInfo> m_tests = new Queue<MethodInfo>();
        private readonly UUnitTestResult m_result = new UUnitTestResult();

        public void FindAndAddAllTestCases(Type testCaseType)
        {
            IEnumerable<Type> types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(t => !t.IsAbstract && testCaseType.IsAssignableFrom(t));
            foreach (Type type in types)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (method.Name.StartsWith("Test") && method.GetParameters().Length == 0)
                    {
                        m_tests.Enqueue(method);
                    }
                }
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>Runs the next test; true once every test has run.</summary>
        public bool RunOneTest()
        {
            if (m_tests.Count > 0)
            {
                MethodInfo test = m_tests.Dequeue();
                try
                {
                    test.Invoke(Activator.CreateInstance(test.DeclaringType), null);
                    m_result.Passed++;
                }
                catch (TargetInvocationException e) when (e.InnerException is UUnitSkipException)
                {
                    m_result.Skipped++;
                }
                catch (TargetInvocationException e)
                {
                    m_result.Failed++;
                    m_result.Failures.Add(test.DeclaringType.Name + "." + test.Name + ": " + e.InnerException.Message);
                }
            }
            return m_tests.Count == 0;
        }

        public UUnitTestResult GetResults()
        {
            return m_result;
        }
    }
}
