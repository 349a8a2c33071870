using UnityEngine;
using System.Runtime.CompilerServices;

namespace TestSystem {
    /// <summary>
    /// Base of in-scene tests. Start marks the test running; a subclass checks with Assert, possibly
    /// later from callbacks, and calls Pass when done. A host reads |result| and |failure|.
    /// </summary>
    public abstract class TestBehavior : Behavior {
        #region Types

        public enum Result {
            NotStarted,
            Running,
            Passed,
            Failed
        }

        #endregion
        #region Accessors

        public Result result {
            get; protected set;
        }

        /// <summary>
        /// The first failed check, or null while none has failed.
        /// </summary>
        public string failure {
            get; protected set;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Records a failure when |condition| is false; the test stays failed even if Pass follows.
        /// The caller's member and line are filled in by the compiler.
        /// </summary>
        public void Assert (bool condition, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) {
            if (condition) {
                return;
            }
            string message = string.Format("{0}: check failed in {1}, line {2}.", GetType().Name, member, line);
            if (result != Result.Failed) {
                result = Result.Failed;
                failure = message;
            }
            LogE.Error(this, message);
        }

        /// <summary>
        /// Marks the test passed unless a check has failed.
        /// </summary>
        public void Pass () {
            if (result == Result.Failed) {
                return;
            }
            result = Result.Passed;
            LogE.Log(this, GetType().Name + " passed.");
        }

        #endregion
        #region Lifecycle

        protected override void Start () {
            base.Start();

            result = Result.Running;
        }

        #endregion
    }
}
