using System;
using System.Data;
using NUnit.Framework;
using SpiraContext = Branonor.ElsaLix.AddOns.ElsaLixNUnitAddIn.ElsaLixFramework.ElsaLixContext;
using SpiraConfiguration = Branonor.ElsaLix.AddOns.ElsaLixNUnitAddIn.ElsaLixFramework.ElsaLixConfigurationAttribute;
using ElsaLixCase = Branonor.ElsaLix.AddOns.ElsaLixNUnitAddIn.ElsaLixFramework.ElsaLixCaseAttribute;
 
namespace Branonor.ElsaLix.TestSuite
{
	/// <summary>
	/// This test fixture contains the tests for the DataMapping BusinessObject which lives in the Business Layer
	/// </summary>
	[TestFixture]
    [SpiraConfiguration("https://testserver.example/SpiraServer", "testuser", "PASSWORD_PLACEHOLDER", 6, SpiraContext.IncidentTrackingSystem.Spira)]
	public class DataMappingTest : Business.DataAccess
	{
		/// <summary>
		/// A static field is used because one instance is shared by every test in the fixture and
		/// is created once in Init.
		/// </summary>
		protected static Business.DataMapping dataMapping;

		/// <summary>
		/// This call will be executed before ANY test that uses the required fixture.  It creates
		/// a new instance of the BusinessObject that will be used by all the tests.
		/// </summary>
		[TestFixtureSetUp]
		public void Init()
		{
			// The _01, _02 and _XX prefixes rely on the tests running in name order, so
			// _XX_CleanUp runs last.
			dataMapping = new Business.DataMapping();
		}

		/// <summary>
		/// Tests the creating and retrieving of data mapping collections and entries
		/// </summary>
		[Test, ElsaLixCase(272)]
		public void _01_CreateAndRetrieveMappingEntries()
		{
			//=================================================================================================
			//use an existing collection (which has no existing data mapping entries)
            DataSets.DataMappingData dataMappingData = dataMapping.RetrieveEntries("ElsaLix.TestSuite");

			// This assumes the collection already exists with no entries, so the test only passes
			// again after _XX_CleanUp has emptied the entry table.
			Assert.AreEqual(1, dataMappingData.DataMappingCollection.Count);
			Assert.AreEqual("ElsaLix.TestSuite", dataMappingData.DataMappingCollection[0].Name);
			Assert.AreEqual(0, dataMappingData.DataMappingEntry.Count);

			dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int01", "ext01", "");
			dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int02", "ext02", "");
            
			dataMapping.SaveEntries("ElsaLix.TestSuite", dataMappingData);

			//now retrieve and check
            dataMappingData = dataMapping.RetrieveEntries("ElsaLix.TestSuite");
			Assert.AreEqual(1, dataMappingData.DataMappingCollection.Count);
			Assert.AreEqual(2, dataMappingData.DataMappingEntry.Count);
			// Index 0 assumes entries come back in the order they were added.
			Assert.AreEqual("int01", dataMappingData.DataMappingEntry[0].InternalKey);
			Assert.AreEqual("ext01", dataMappingData.DataMappingEntry[0].ExternalKey);

			//Add an additional entry
			dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int03", "ext03", "");
			// Saving the whole retrieved set again must insert only the new row and leave the two
			// saved rows as they are, giving a count of 3 below.
			dataMapping.SaveEntries("ElsaLix.TestSuite", dataMappingData);

            //now retrieve and check
            dataMappingData = dataMapping.RetrieveEntries("ElsaLix.TestSuite");
			Assert.AreEqual(1, dataMappingData.DataMappingCollection.Count);
			Assert.AreEqual(3, dataMappingData.DataMappingEntry.Count);

			//Try adding two duplicate internal keys
			bool caughtException = false;
			try
			{
				// The unique constraint on the DataTable rejects the duplicate as soon as the row
				// is added, before any save, so no database call is involved.
				dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int01", "ext04", "");
			}
			catch (System.Data.ConstraintException)
			{
				caughtException = true;
			}
			Assert.IsTrue(caughtException, "Should not allow non-unique internal keys");

			//Try adding two duplicate external keys
			caughtException = false;
			try
			{
				// This pairs a new internal key with an already used external key, so only the
				// external key constraint can be what throws.
				dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int04", "ext01", "");
			}
			catch (System.Data.ConstraintException)
			{
				caughtException = true;
			}
			Assert.IsTrue(caughtException, "Should not allow non-unique external keys");
		}

		/// <summary>
		/// Saves and retrieves warnings and errors from import/export
		/// </summary>
		[Test, ElsaLixCase(332)]
		public void _02_SaveAndRetrieveLastRunInfo()
		{
			//Check saving a run success
			DateTime run1 = System.DateTime.Now;
			dataMapping.SaveRunSuccess("TestDataSync1", run1);
			// Comparing ToString output drops milliseconds, so the stored date only has to
			// round-trip to the whole second.
			Assert.AreEqual(run1.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync1").ToString());
			DateTime run2 = System.DateTime.Now;
			dataMapping.SaveRunSuccess("TestDataSync1", run2);
			Assert.AreEqual(run2.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync1").ToString());

			//Check saving a run failure with warning
			DateTime run3 = System.DateTime.Now;
			dataMapping.SaveRunWarning("TestDataSync2", run3);
			Assert.AreEqual(run3.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync2").ToString());
			DateTime run4 = System.DateTime.Now;
			dataMapping.SaveRunWarning("TestDataSync2", run4);
			Assert.AreEqual(run4.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync2").ToString());

			//Check saving a successful run after a failed one
			//This ensures that we don't set the lastSync date to some strange value
			DateTime run5 = System.DateTime.Now;
			dataMapping.SaveRunFailure("TestDataSync3");
			// A failed run with no earlier success reads back as 1/1/1990, parsed with the current
			// culture, so these compared strings only agree when parse and ToString use the same
			// culture.
			DateTime defaultDate = DateTime.Parse("1/1/1990");
			Assert.AreEqual(defaultDate.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync3").ToString());
			DateTime run6 = System.DateTime.Now;
			dataMapping.SaveRunSuccess("TestDataSync3", run6);
			Assert.AreEqual(run6.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync3").ToString());
			dataMapping.SaveRunFailure("TestDataSync3");
			// A failure after a success must leave the last sync date at the successful run, so
			// run6 is expected again rather than the 1990 value.
			Assert.AreEqual(run6.ToString(), dataMapping.RetrieveLastRunDate("TestDataSync3").ToString());

			DataSet ds = dataMapping.RetrieveLastRunInfo();
			// These three rows assume the table held no other sync systems before this test, and
			// the indexes assume rows come back in the order TestDataSync1, 2, 3.
			Assert.AreEqual(3, ds.Tables["DataSyncSystem"].Rows.Count);
			Assert.AreEqual("TestDataSync1", (string)ds.Tables["DataSyncSystem"].Rows[0]["Name"]);
			Assert.AreEqual(run2.ToString(), ((DateTime)ds.Tables["DataSyncSystem"].Rows[0]["LastSyncDate"]).ToString());
			Assert.AreEqual("Success", (string)ds.Tables["DataSyncSystem"].Rows[0]["DataSyncStatusName"]);
			Assert.AreEqual("TestDataSync2", (string)ds.Tables["DataSyncSystem"].Rows[1]["Name"]);
			Assert.AreEqual(run4.ToString(), ((DateTime)ds.Tables["DataSyncSystem"].Rows[1]["LastSyncDate"]).ToString());
			Assert.AreEqual("Warning", (string)ds.Tables["DataSyncSystem"].Rows[1]["DataSyncStatusName"]);
			Assert.AreEqual("TestDataSync3", (string)ds.Tables["DataSyncSystem"].Rows[2]["Name"]);
			Assert.AreEqual(run6.ToString(), ((DateTime)ds.Tables["DataSyncSystem"].Rows[2]["LastSyncDate"]).ToString());
			Assert.AreEqual("Failure", (string)ds.Tables["DataSyncSystem"].Rows[2]["DataSyncStatusName"]);

			//Reset it
			dataMapping.ResetLastRunInfo("TestDataSync2");
			ds = dataMapping.RetrieveLastRunInfo();
			// Resetting removes the system's row entirely rather than clearing its date, so the
			// count drops from 3 to 2.
			Assert.AreEqual(2, ds.Tables["DataSyncSystem"].Rows.Count);
			Assert.AreEqual("TestDataSync1", (string)ds.Tables["DataSyncSystem"].Rows[0]["Name"]);
			Assert.AreEqual("TestDataSync3", (string)ds.Tables["DataSyncSystem"].Rows[1]["Name"]);
		}

		/// <summary>
		/// Remove all entries created by other tests in this fixture.
		/// We do this *after* all other tests, since we specifically do
		/// NOT want to delete any of the entries created in the Spira
		/// database by the data migration process.
		/// </summary>
		[Test]
		public void _XX_CleanUp()
		{
			// Only the entries added to the test collection and the test sync systems are removed;
			// the collection itself already existed before the tests ran.
			DataSets.DataMappingData dataMappingData = dataMapping.RetrieveEntries("ElsaLix.TestSuite");
			foreach (DataRow row in dataMappingData.DataMappingEntry.Rows)
			{
				row.Delete();
			}
			dataMapping.SaveEntries("ElsaLix.TestSuite", dataMappingData);
			dataMapping.ResetLastRunInfo("TestDataSync1");
			dataMapping.ResetLastRunInfo("TestDataSync2");
			dataMapping.ResetLastRunInfo("TestDataSync3");
		}
	}
}
