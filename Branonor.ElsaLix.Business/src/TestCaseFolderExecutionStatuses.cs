using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Stores a collection of TestCaseExecutionStatuses in statistic form.
    /// 
    /// Key:                        Folder Path (string)
    /// Value:                      TestCaseFolderExecutionStatus
    /// </summary>
    /// <remarks>
    /// This class is built as an extension of the DictionaryBase class. The sole purpose of this class is to store path based Execution statuses. Each status is stored as one 'row' in the collection.
    /// </remarks>
    internal class TestCaseFolderExecutionStatuses : DictionaryBase
    {
        /// <summary>
        /// This is the index property of the class for retrieval and setting.
        /// </summary>
        public TestCaseFolderExecutionStatus this[string key]
        {
            get
            {   //func to ret dict info
                // Looking up a missing key gives null, not an exception, because the inner
                // Hashtable returns null for absent keys.
                return (TestCaseFolderExecutionStatus)Dictionary[key];
            }
            set
            {   //sets into dict
                Dictionary[key] = value;
            }
        }
        public TestCaseFolderExecutionStatus this[int key]
        {
            get
            {   //func to ret dict info
                // Int keys and string keys share one table but never match each other, so 3 and
                // "3" are two separate rows.
                return (TestCaseFolderExecutionStatus)Dictionary[key];
            }
            set
            {   //sets into dict
                Dictionary[key] = value;
            }
        }
        /// <summary>
        /// Key collection accessors.  Usage: for(int i = 0; i < (insert-array-name).Keys.Count; i++)
        /// </summary>
        public System.Collections.ICollection Keys
        {
            get
            {
                // The order of the keys follows the inner Hashtable and is unspecified. It may
                // differ from the order of insertion.
                return Dictionary.Keys;
            }
        }
        /// <summary>
        /// Value collection accessors. Usage: for(int i = 0; i < (insert-array-name).Values.Count; i++)
        /// </summary>
        public System.Collections.ICollection Values
        {
            get
            {
                // The order of the values is unspecified. It matches Keys only while the
                // collection is not changed between the two reads.
                return Dictionary.Values;
            }
        }
        /// <summary>
        /// Adds a key value pair to the collection
        /// </summary>
        /// <param name="key">A unique key.</param>
        /// <param name="value">The execution status to store.</param>
        public void Add(string key, TestCaseFolderExecutionStatus value)
        {
            // A key already present makes this throw ArgumentException. Use the indexer setter to
            // replace a row.
            Dictionary.Add(key, value);
        }
        public void Add(int key, TestCaseFolderExecutionStatus value)
        {
            Dictionary.Add(key, value);
        }
        /// <summary>
        /// Returns a simple boolean value that says if this key exists or not.
        /// </summary>
        /// <param name="key">A unique key.</param>
        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }
        public bool Contains(int key)
        {
            return Dictionary.Contains(key);
        }
        /// <summary>
        /// Removes a data value from the collection.
        /// </summary>
        /// <param name="key">A unique key, must pre-exist.</param>
        public void Remove(string key)
        {
            // If the key is absent, DictionaryBase does nothing and does not throw.
            Dictionary.Remove(key);
        }
        public void Remove(int key)
        {
            Dictionary.Remove(key);
        }
        /// <summary>
        /// Throws an exception when the value of an insert or add call is not a TestCaseFolderExecutionStatus.
        /// </summary>
        /// <param name="key">The key being inserted.</param>
        /// <param name="value">The value being inserted.</param>
        protected override void OnInsert(object key, object value)
        {
            // GetType is compared exactly, so a subclass of TestCaseFolderExecutionStatus is
            // rejected as well. A null value throws NullReferenceException here rather than
            // ArgumentException.
            if (value.GetType() != typeof(TestCaseFolderExecutionStatus))
                throw new ArgumentException("value must be of type TestCaseFolderExecutionStatus.", "value");
        }
        /// <summary>
        /// Throws an exception when the new value of a set call is not a TestCaseFolderExecutionStatus.
        /// </summary>
        /// <param name="key">The key being set.</param>
        /// <param name="oldValue">The old value to be replaced.</param>
        /// <param name="newValue">The new value to be added.</param>
        protected override void OnSet(object key, object oldValue, object newValue)
        {
            // The exact type check also applies to replacements, so the new value cannot be null
            // or a subclass.
            if (newValue.GetType() != typeof(TestCaseFolderExecutionStatus))
                throw new ArgumentException("newValue must be of type TestCaseFolderExecutionStatus.", "newValue");
        }
        /// <summary>
        /// Validates the value type before any insert or set operation.
        /// </summary>
        /// <param name="key">The key being validated.</param>
        /// <param name="value">The value to be added.</param>
        protected override void OnValidate(object key, object value)
        {
            // DictionaryBase calls OnValidate before OnInsert on Add and before OnSet on indexer
            // set, so this check runs first and the later two repeat it. It also runs with the
            // stored value when an existing key is removed.
            if (value.GetType() != typeof(TestCaseFolderExecutionStatus))
                throw new ArgumentException("value must be of type TestCaseFolderExecutionStatus.", "value");
        }
    }

    /// <summary>
    /// Used for the construction of reports to display at the tree views.
    /// </summary>
    /// <remarks>
    /// This class stores information about a test cases execution status, including:
    /// 
    /// #Passed
    /// #Failed
    /// #Caution
    /// #Blocked
    /// #Not Run
    /// #Not Applicable
    /// </remarks>
    internal class TestCaseFolderExecutionStatus
    {
        /// <summary>
        /// Every count starts at zero, so a new folder row can be built up by adding to the counts.
        /// </summary>
        public TestCaseFolderExecutionStatus()
        {
            passed = 0;
            failed = 0;
            caution = 0;
            blocked = 0;
            notRun = 0;
            notApplicable = 0;
        }

        /// <summary>
        /// The counts are stored as given. Negative or inconsistent numbers are not checked here.
        /// </summary>
        public TestCaseFolderExecutionStatus(int passed, int failed, int caution, int blocked, int notRun, int notApplicable)
        {
            this.passed = passed;
            this.failed = failed;
            this.caution = caution;
            this.blocked = blocked;
            this.notRun = notRun;
            this.notApplicable = notApplicable;
        }

        /// <summary>
        /// The number of passed items in a 'batch' of test case executions.
        /// </summary>
        private Int32 passed;
        public int Passed
        {
            get
            {
                return passed;
            }
            set
            {
                // There is no range check, and incrementing past Int32.MaxValue wraps to a
                // negative number because the project does not use checked arithmetic.
                passed = value;
            }
        }

        /// <summary>
        /// The number of failed items in a 'batch' of test case executions.
        /// </summary>
        private Int32 failed;
        public int Failed
        {
            get
            {
                return failed;
            }
            set
            {
                failed = value;
            }
        }

        /// <summary>
        /// The number of cautions in a 'batch' of test case executions.
        /// </summary>
        private Int32 caution;
        public int Caution
        {
            get
            {
                return caution;
            }
            set
            {
                caution = value;
            }
        }

        /// <summary>
        /// The number of blocked items in a 'batch' of test case executions.
        /// </summary>
        private Int32 blocked;
        public int Blocked
        {
            get
            {
                return blocked;
            }
            set
            {
                blocked = value;
            }
        }

        /// <summary>
        /// The number of not run items in a 'batch' of test case executions.
        /// </summary>
        private Int32 notRun;
        public int NotRun
        {
            get
            {
                return notRun;
            }
            set
            {
                notRun = value;
            }
        }

        /// <summary>
        /// The number of not applicable items in a 'batch' of test case executions.
        /// </summary>
        private Int32 notApplicable;
        public int NotApplicable
        {
            get
            {
                return notApplicable;
            }
            set
            {
                notApplicable = value;
            }
        }
        
    }
}
