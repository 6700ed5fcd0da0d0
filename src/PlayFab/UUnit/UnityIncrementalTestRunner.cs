/*
 * Runs every discovered test case inside Unity, one test per frame: Start fills the suite, and
 * each Update runs the next test.
 */
using UnityEngine;
namespace PlayFab.UUnit
{
    public class UnityIncrementalTestRunner : MonoBehaviour
    {
        private UUnitTestSuite suite = new UUnitTestSuite();
        public void Start()
        {
            this.suite.FindAndAddAllTestCases(typeof(UUnitTestCase));
        }

        public void Update()
        {
            if (this.suite.RunOneTest())
            {
                // Get rid of this as soon as it has tested as much as its gonna.
                UUnitTestResult report = this.suite.GetResults();
                Debug.Log(report.Summary());
                // Destroying the host object ends the Update calls once RunOneTest reports that
                // the run is over.
                GameObject.Destroy(this.gameObject);
            }
        }
    }
}
