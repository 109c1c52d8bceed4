/*
 * Exercises the requirement business object against a live database seeded with a sample project,
 * asserting exact row counts, names and indent-level strings after each operation. The fixture
 * setup creates one shared Requirement instance and records the newest history row id. Every test
 * then works through that instance and the static fields, so later tests depend on ids and tree
 * positions left by earlier ones, and the numeric name prefixes fix the order those expectations
 * assume. Indent levels are paths of three-character segments, one segment per depth, and most
 * assertions check how insert, delete, indent, move and copy renumber those segments. Several
 * tests delete the rows they create so the seed data matches what the next test expects, and the
 * final clean-up test removes history rows written after the recorded id.
 */
using System;
using System.Collections;
using System.Xml.Xsl;
using System.Web;
using System.Web.Services;
using System.Data;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.AddOns.ElsaLixNUnitAddIn.ElsaLixFramework;

using NUnit.Framework;

namespace Branonor.ElsaLix.TestSuite
{
    /// <summary>
    /// Tests the types in the business object layer associated with Requirements
    /// </summary>
    [TestFixture]
    [ElsaLixConfiguration("https://tracker.example/Internal", "testuser", "PASSWORD", 6, 22)]
    public class RequirementTest : DataAccess
	{
        //Variables used by the tests
        protected static Requirement requirement;
        /// <summary>
        /// Overwritten by nearly every retrieval, and each assertion reads row 0 of whatever was
        /// fetched last. The updates in _02 and _09 save whichever row was fetched just before
        /// them, so moving a RetrieveById call changes which requirement gets updated.
        /// </summary>
        protected static RequirementData requirementDataSet;
        /// <summary>
        /// Set by _01 and read by _02 and _03, which deletes that row. _14, _15 and _16 reuse the
        /// field for their own new rows, so its value only means something within the test that
        /// last assigned it.
        /// </summary>
        protected static int requirementId1;
        /// <summary>
        /// Set by _01 to the requirement inserted in front of requirement 1. Deleting it in _03 is
        /// what shifts the whole tree's first segment back, and _15 reuses the field for a child
        /// row.
        /// </summary>
        protected static int requirementId2;
        /// <summary>
        /// Set by _01 to the row inserted with no insert-before target. _03 deletes it, and _15
        /// reuses the field for its second child.
        /// </summary>
        protected static int requirementId3;
        /// <summary>
        /// Captured in Init before any test writes anything, then used by _XX_CleanUp as the lower
        /// bound of the history ids to delete.
        /// </summary>
        protected static int lastArtifactHistoryId;
        /// <summary>
        /// The seeded project most tests read, though many calls pass the literal 1 instead.
        /// PROJECT_ID*3 evaluates to 3, the project that _04, _15 and _16 use for rows they create
        /// and delete.
        /// </summary>
        private const int PROJECT_ID = 1;
        private const int PROJECT_ID_EMPTY = 3;
        /// <summary>
        /// Expected as the author of the first requirement in _01 even though the caller there is
        /// user 2. It is also the caller for the progress filters in _11, and no call in this
        /// fixture expands or collapses rows for this user.
        /// </summary>
        private const int USER_ID_SYS_ADMIN = 1;
        /// <summary>
        /// The calling user for most operations. Expand and collapse state stored for this user
        /// carries across tests, which is why _06 starts from the 14 visible rows that _05 ends
        /// with.
        /// </summary>
        private const int USER_ID_FRED_BLOGGS = 2;
        /// <summary>
        /// Caller in _08 to show that navigation state is kept per user. It is also the owner set
        /// in _02 and the first argument passed to Task.Insert in _15.
        /// </summary>
        private const int USER_ID_JOE_SMITH = 3;


        /// <summary>
        /// Initialize any shared resources
        /// </summary>
        [TestFixtureSetUp]
        public void Init()
        {
            // The field is static and assigned once, so every test shares this single instance.
            requirement = new Requirement();

            //Record the latest versioning record so that newer ones can be cleaned up later
            History history = new History();
            // Read before any test writes, so _XX_CleanUp can delete only the history rows this
            // run adds by comparing ids against this value. _XX_CleanUp sorts after _16 because X
            // follows the digits, which makes it the last test by name.
            lastArtifactHistoryId = history.RetrieveLatest();
        }

        /// <summary>
        /// Tests the insertion of requirements
        /// </summary>
        [Test,
        ElsaLixCase(28)]
		public void _01_CreateRequirement()
        {
            //First we create a new requirement
            requirementId1 = requirement.Insert(USER_ID_FRED_BLOGGS, 1, 1, 13, Requirement.RequirementScopeLevel.Requested, 1, -1, Requirement.RequirementImportance.Critical, "Test Requirement " + InternalRoutines.RepeatString("tesא", 59), InternalRoutines.RepeatString("", 1000), -1);
           
            //Now retrieve it
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, requirementId1);

            //Now test the various returned values
            Assert.AreEqual(requirementId1, requirementDataSet.Requirement[0].RequirementId, "Requirement ID");
            // The third and sixth Insert arguments were both 1, so this check alone doesn't tie
            // ReleaseId to one of them. _02 later shows ReleaseId 2 mapping to version number
            // 1.0.1.0.
            Assert.AreEqual(1, requirementDataSet.Requirement[0].ReleaseId, "ReleaseId");
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Requested, requirementDataSet.Requirement[0].ScopeLevelId, "Scope Level ID");
            // The author is user 1 although the caller is user 2, so the author comes from one of
            // the Insert arguments rather than from the calling user.
            Assert.AreEqual(USER_ID_SYS_ADMIN, requirementDataSet.Requirement[0].AuthorId, "Author ID");
            // Importance and scope level are stored as the integer values of the Requirement
            // enums, so each comparison casts the enum to int.
            Assert.AreEqual((int)Requirement.RequirementImportance.Critical, requirementDataSet.Requirement[0].ImportanceId, "Importance ID");

            // The long name built with RepeatString must come back exactly as inserted, so any
            // truncation or character conversion in storage fails this assert.
            Assert.AreEqual("Test Requirement " + InternalRoutines.RepeatString("tesא", 59), requirementDataSet.Requirement[0].Name, "Name");
            Assert.AreEqual(InternalRoutines.RepeatString("", 1000), requirementDataSet.Requirement[0].Description, "Description");
            // Inserting in front of requirement 13 gives the new row 13's old slot. The path has
            // three segments, meaning depth three, and the last segment C is its position among
            // its siblings; 13 moves to D, as checked further down.
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            // A new row defaults to collapsed and visible. It is not a summary because nothing is
            // indented under it yet, and _03 shows the summary flag flipping once a child appears.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded Flag");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible Flag");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");

            // Names for scope, author, importance and release are looked up from the ids during
            // RetrieveById, so these asserts also depend on the seeded lookup rows.
            Assert.AreEqual("Requested", requirementDataSet.Requirement[0].ScopeLevelName, "Scope Level Name");
            Assert.AreEqual("System Administrator", requirementDataSet.Requirement[0].AuthorName, "Author Name");
            Assert.AreEqual("1 - Critical", requirementDataSet.Requirement[0].ImportanceName, "Importance Name");
            Assert.AreEqual("1.0.0.0", requirementDataSet.Requirement[0].ReleaseVersionNumber, "ReleaseVersionNumber");
            // ProjectId matches the second argument of every call, here 1, the value of
            // PROJECT_ID.
            Assert.AreEqual(PROJECT_ID, requirementDataSet.Requirement[0].ProjectId, "ProjectId");

            // Passing -1 for owner and planned effort stores nulls. The typed row's Is...Null
            // methods are used here because reading a null typed column throws instead of
            // returning a value.
            Assert.IsTrue(requirementDataSet.Requirement[0].IsPlannedEffortNull(), "PlannedEffort");
            Assert.IsTrue(requirementDataSet.Requirement[0].IsOwnerIdNull(), "OwnerId");
            

            //Now check that the existing requirement has been moved down one position
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            // Requirement 13 was at AAAAAAAAC before the insert and moved one place down to
            // AAAAAAAAD, while its parent path AAAAAA stayed the same.
            Assert.AreEqual("AAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Now lets add another requirement and test the indent level has been correctly calculated
            requirementId2 = requirement.Insert(USER_ID_FRED_BLOGGS, 1, 1, 1, Requirement.RequirementScopeLevel.Requested, 1, USER_ID_FRED_BLOGGS, Requirement.RequirementImportance.Critical, "Test No Parent Requirement", "Test Description of No Parent Requirement", 120);
            // The fourth Insert argument is the requirement to insert in front of; here it is
            // requirement 1, the first top-level row.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 1);
            // Requirement 1 moved from AAA to AAB, so the new row took AAA and every existing path
            // now starts with AAB. _02 and _03 assert the shifted forms, such as AABAAAAAC for the
            // first requirement.
            Assert.AreEqual("AAB", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Now create a requirement without an existing requirement to insert in front of
            requirementId3 = requirement.Insert(USER_ID_FRED_BLOGGS, 1, 2, -1, Requirement.RequirementScopeLevel.Requested, 1, USER_ID_FRED_BLOGGS, Requirement.RequirementImportance.Critical, "Test No Existing Requirement", "Description of No Existing Requirement", 120);
            // With -1 as the fourth argument there is no insert-before target, so the position is
            // chosen by the business layer rather than taken from another row.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, requirementId3);
            // The row lands at AABAAAAAG, inside the renumbered AAB branch at depth three. That is
            // a later sibling slot than the first requirement at C and requirement 13 at D.
            Assert.AreEqual("AABAAAAAG", requirementDataSet.Requirement[0].IndentLevel, "IndentLevel");
            // The eleventh argument is planned effort: 120 is stored here, whereas -1 in the first
            // insert left it null.
            Assert.AreEqual(120, requirementDataSet.Requirement[0].PlannedEffort, "PlannedEffort");
            // The seventh argument is the owner. User 2 was passed here and the owner's display
            // name is joined in on retrieval, whereas -1 in the first insert left OwnerId null.
            Assert.AreEqual("Fred Bloggs", requirementDataSet.Requirement[0].OwnerName, "OwnerName");
		}

        /// <summary>
        /// Tests the updating of an requirement
        /// </summary>
        [Test,
        ElsaLixCase(52)]
        public void _02_ModifyRequirement()
        {
            //First retrieve it and save it
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, requirementId1);

            //Now make some changes
            requirementDataSet.Requirement[0].Name = "Modified Requirement";
            // Changes are made on the typed row in memory and reach the database only through the
            // Update call below, which receives the whole dataset.
            requirementDataSet.Requirement[0].ScopeLevelId = (int)Requirement.RequirementScopeLevel.Planned;
            // The author is editable after insert: it changes here from user 1 to user 2.
            requirementDataSet.Requirement[0].AuthorId = USER_ID_FRED_BLOGGS;
            requirementDataSet.Requirement[0].ImportanceId = (int)Requirement.RequirementImportance.High;
            requirementDataSet.Requirement[0].ReleaseId = 2;
            requirementDataSet.Requirement[0].Description = "Modified Description of Requirement";
            // Assigning an id replaces the null that -1 produced on insert, and the owner name
            // assert below confirms the join picks it up.
            requirementDataSet.Requirement[0].OwnerId = USER_ID_JOE_SMITH;
            requirementDataSet.Requirement[0].PlannedEffort = 60;

            //Save it
            requirement.Update(USER_ID_FRED_BLOGGS, 1, requirementDataSet);

            //Now test the various returned values
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, requirementId1);

            //Now test the various returned values
            Assert.AreEqual(requirementId1, requirementDataSet.Requirement[0].RequirementId, "Requirement ID");
            Assert.AreEqual(2, requirementDataSet.Requirement[0].ReleaseId, "ReleaseId");
            Assert.AreEqual((int)(Requirement.RequirementScopeLevel.Planned), requirementDataSet.Requirement[0].ScopeLevelId, "Scope Level ID");
            Assert.AreEqual(USER_ID_FRED_BLOGGS, requirementDataSet.Requirement[0].AuthorId, "Author ID");
            Assert.AreEqual((int)Requirement.RequirementImportance.High, requirementDataSet.Requirement[0].ImportanceId, "Importance ID");

            Assert.AreEqual("Modified Requirement", requirementDataSet.Requirement[0].Name, "Name");
            Assert.AreEqual("Modified Description of Requirement", requirementDataSet.Requirement[0].Description, "Description");
            // Update leaves the indent level untouched. It reads AABAAAAAC rather than the
            // AAAAAAAAC seen in _01 because the second insert in _01 pushed the whole original
            // tree under AAB.
            Assert.AreEqual("AABAAAAAC", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            // Update also leaves the navigation flags alone: the row is still collapsed, visible
            // and not a summary.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded Flag");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible Flag");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");

            // The lookup names follow the new ids: Planned scope, High importance shown as 2 -
            // High, and release 2.
            Assert.AreEqual("Planned", requirementDataSet.Requirement[0].ScopeLevelName, "Scope Level Name");
            Assert.AreEqual("Fred Bloggs", requirementDataSet.Requirement[0].AuthorName, "Author Name");
            Assert.AreEqual("2 - High", requirementDataSet.Requirement[0].ImportanceName, "Importance Name");
            Assert.AreEqual("1.0.1.0", requirementDataSet.Requirement[0].ReleaseVersionNumber, "ReleaseVersionNumber");
            // Planned effort round-trips the value 60 that was set on the row in memory.
            Assert.AreEqual(60, requirementDataSet.Requirement[0].PlannedEffort, "PlannedEffort");
            Assert.AreEqual("Joe P Smith", requirementDataSet.Requirement[0].OwnerName, "OwnerName");
        }

		/// <summary>
		/// Tests the deleting of Requirements
		/// </summary>
        [Test,
        ElsaLixCase(53)]
		public void _03_DeleteRequirement()
		{
			//Make sure that the current requirement's indent level is what we expect
			requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
			// Starts from the state _02 leaves behind: 13 sits at D because the first requirement
			// still occupies C under the AAB branch.
			Assert.AreEqual("AABAAAAAD", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

			//Now delete the first requirement
            requirement.Delete(USER_ID_FRED_BLOGGS, 1, requirementId1);

			//Now check that the indent level has changed
			requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
			// Deleting the row at C closes the gap, so 13 moves up from D to C.
			Assert.AreEqual("AABAAAAAC", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

			//Now delete the second requirement
            requirement.Delete(USER_ID_FRED_BLOGGS, 1, requirementId2);

			//Now delete the third requirement
            requirement.Delete(USER_ID_FRED_BLOGGS, 1, requirementId3);

			//Now check that the indent level has changed
			requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
			// Deleting the second requirement, the top-level AAA row, shifts every AAB path back
			// to AAA, so 13 returns to AAAAAAAAC, where it was before _01. Deleting the third
			// requirement doesn't move 13 because that row sat at a later slot in the same branch.
			Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

			//Check that the first requirement was deleted - use the requirementId1 ID
			//returns boolean flag value
			bool error = true;
			// The flag starts true and is cleared only when RetrieveById throws
			// ArtifactNotExistsException. A successful retrieval leaves it true and fails the
			// assert below, and any other exception fails the test directly.
			try
			{
				requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, requirementId1);
			}
			catch (ArtifactNotExistsException)
			{
				error = false;
			}
            Assert.IsFalse(error, "Requirement not deleted");

            //Now lets test the Summary flag changing on requirements
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            // Requirement 5 has no children at this point, so it is not a summary.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");

            //Insert a requirement in between
            int tempReqId = requirement.Insert(USER_ID_FRED_BLOGGS, 1, -1, 6, Requirement.RequirementScopeLevel.Requested, 1, 2, Requirement.RequirementImportance.Float, "Test Deleting sub-item", "", 120);

            //Indent it
            requirement.Indent(USER_ID_FRED_BLOGGS, 1, tempReqId);

            //Test that the summary flag has been set
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            // Indent makes a row a child of the sibling directly above it. The temporary row was
            // inserted in front of 6, so it lands under 5, which becomes a summary.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");

            //Now delete it
            requirement.Delete(USER_ID_FRED_BLOGGS, 1, tempReqId);

            //Test that the summary flag has been reset
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            // Deleting the only child turns 5 back into a non-summary row, so the flag is
            // recalculated on delete as well as on indent.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");
        }

        /// <summary>
        /// Tests the indenting and outdenting of a requirement
        /// </summary>
        [Test,
        ElsaLixCase(54)]
        public void _04_IndentOutdent()
        {
            //Make sure that requirement starts off as not being a summary, not expanded, has non-zero and non-equal counts
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 7);
            // Requirement 7 starts as a leaf with two covering results, one passed and one failed.
            // These counts are compared again after indenting, to see how a summary's coverage is
            // reported.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Expanded Flag");
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountTotal);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountPassed);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountFailed);
            
            //Now indent the #08 requirement
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 8);
            // 8 and 9 are consecutive siblings at depth four, in slots E and F. They follow 7,
            // whose path AAAAAAAAAAAD is the prefix 8 receives after indenting.
            Assert.AreEqual("AAAAAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 9);
            Assert.AreEqual("AAAAAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Indent it.
            requirement.Indent(USER_ID_FRED_BLOGGS, 1, 8);

            //Test the indentation
            //First test the old parent to make sure it's flagged correctly after indenting
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 7);
            // Once 8 is indented under it, 7 becomes an expanded summary. Its failed count drops
            // from 1 to 0 while total and passed stay at 2 and 1, so a summary's coverage figures
            // differ from the values it had as a leaf.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn, "Expanded Flag");
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountTotal);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountPassed);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountFailed);

            //Now the subordinates
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 8);
            // 8 becomes the first child of 7, whose path AAAAAAAAAAAD gains a new segment AAA.
            Assert.AreEqual("AAAAAAAAAAADAAA", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 9);
            // 9 moves up from F to E to fill the slot that 8 left at depth four.
            Assert.AreEqual("AAAAAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Outdent it
            requirement.Outdent(USER_ID_FRED_BLOGGS, 1, 8);

            //Test the outdenting
            //First test the old parent to make sure it's flagged correctly after outdenting
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 7);
            // Outdenting the only child turns 7 back into a collapsed leaf, and its coverage
            // counts return to 2, 1 and 1.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Summary Flag");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "Expanded Flag");
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountTotal);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountPassed);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountFailed);

            //Now the subordinates
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 8);
            // Outdent puts 8 straight after its former parent in slot E and pushes 9 back to F, so
            // indent followed by outdent is a round trip here.
            Assert.AreEqual("AAAAAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 9);
            Assert.AreEqual("AAAAAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Now lets test a requirement that has multiple children, that we want to indent and effectively put back in to same place
            //Requirement 11 with children 12 & 13 for instance
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 11);
            // The paths show 11 at depth three in slot B with 12 beneath it, and 13 as 11's next
            // sibling at C.
            Assert.AreEqual("AAAAAAAAB", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 12);
            Assert.AreEqual("AAAAAAAABAAA", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Indent it - requirement 11
            requirement.Indent(USER_ID_FRED_BLOGGS, 1, 11);

            //Test results
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 11);
            // Indent moves 11 under its previous sibling AAAAAAAAA, at slot H, and its subtree
            // moves with it, so 12 becomes AAAAAAAAAAAHAAA.
            Assert.AreEqual("AAAAAAAAAAAH", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 12);
            Assert.AreEqual("AAAAAAAAAAAHAAA", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            // 13 moves up from C to B to fill the slot that 11 left.
            Assert.AreEqual("AAAAAAAAB", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Outdent it - requirement 11
            requirement.Outdent(USER_ID_FRED_BLOGGS, 1, 11);

            //Test results
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 11);
            // Outdent returns 11 to slot B, right after its former parent, and carries 12 back
            // with it, which pushes 13 back to C.
            Assert.AreEqual("AAAAAAAAB", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 12);
            Assert.AreEqual("AAAAAAAABAAA", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel, "Indent Level");

            //Now test the recursive indenting function
            //First we need to create a parent and two children UNDER it (not another top level requirement)
            int parentRequirementId = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Requested, 2, 2, Requirement.RequirementImportance.Float, "Requirement 1", "", -1);
            // These rows go into project 3 with -1 as the third and fourth arguments, so none is
            // placed in front of an existing row. The variable names describe the intended final
            // shape, not where each row starts.
            int child1Id = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Requested, 2, 2, Requirement.RequirementImportance.Float, "Requirement 2", "", 60);
            int child2Id = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Requested, 2, 2, Requirement.RequirementImportance.Float, "Requirement 3", "", 120);
			int child1SubId = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Requested, 2, 2, Requirement.RequirementImportance.Float, "Requirement 4", "", 240);
            // Suppose the four rows sit at top level as AAA to AAD in insert order. Indenting
            // Requirement 3, at AAC, puts it under Requirement 2 as AABAAA, and Requirement 4
            // moves up from AAD to AAC.
            requirement.Indent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, child2Id);
            // Indenting Requirement 4, now at AAC, makes it a child of the row above at its depth,
            // Requirement 2. It lands at AABAAB, next to Requirement 3.
            requirement.Indent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, child1SubId);
            // Indenting Requirement 2 last moves it under the parent as AAAAAA and carries both
            // its children along, giving AAAAAAAAA and AAAAAAAAB, as the asserts below expect.
            requirement.Indent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, child1Id);

			//Get the original child indent levels
			requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, parentRequirementId);
			// RetrieveChildren takes the parent's indent level rather than its id. With the flag
			// true, the result includes the grandchildren in indent-level order, as the three rows
			// below show.
			requirementDataSet = requirement.RetrieveChildren(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementDataSet.Requirement[0].IndentLevel, true);
			Assert.AreEqual("Requirement 2", requirementDataSet.Requirement[0].Name);
			Assert.AreEqual("AAAAAA", requirementDataSet.Requirement[0].IndentLevel);
			Assert.AreEqual("Requirement 3", requirementDataSet.Requirement[1].Name);
			// Requirement 3 and Requirement 4 end up as siblings at depth three under Requirement
			// 2, despite the names of the variables holding their ids.
			Assert.AreEqual("AAAAAAAAA", requirementDataSet.Requirement[1].IndentLevel);
			Assert.AreEqual("Requirement 4", requirementDataSet.Requirement[2].Name);
			Assert.AreEqual("AAAAAAAAB", requirementDataSet.Requirement[2].IndentLevel);

            //Delete all the requirements
			requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, parentRequirementId);
			// The four rows are deleted one by one, parent first, so the rows created here don't
			// remain in project 3, which _15 and _16 also use.
			requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, child1Id);
			requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, child2Id);
			requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, child1SubId);
        }

        /// <summary>
        /// Tests the expanded and collapsed values
        /// </summary>
        [Test, 
        ElsaLixCase(55)]
        public void _05_ExpandCollapse()
        {
            //Check current expanded/collapsed settings
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            // Starting state for user 2: 13 is collapsed but visible, and 14 and 15 below it are
            // hidden.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 14);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 15);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn, "Visible");

            //Now expand the first requirement and see if the next level become visible
            requirement.Expand(USER_ID_FRED_BLOGGS, 1, 13);

            //Test settings
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            // Expanding 13 sets its own flag and makes only its direct child 14 visible. 15 stays
            // hidden because 14 is still collapsed.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 14);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 15);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn, "Visible");

            //Now expand the second-level requirement and see if the third-level become visible
            requirement.Expand(USER_ID_FRED_BLOGGS, 1, 14);

            //Test settings
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            // 15 becomes visible only once both 13 and 14 are expanded.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 14);
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 15);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");

            //Now collapse the requirement and see if the next level becomes hidden again
            requirement.Collapse(USER_ID_FRED_BLOGGS, 1, 13);

            //Test settings
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 13);
            // Collapsing 13 hides both descendants and also clears 14's expanded flag, so 14 reads
            // as collapsed the next time it shows.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 14);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn, "Visible");
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 15);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "Expanded");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn, "Visible");

            //Now expand to just the first level
            requirement.ExpandToLevel(USER_ID_FRED_BLOGGS, 1, 1);

            //Make sure only the first level is expanded
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1);
            // Retrieve returns only the rows visible to this user, so after ExpandToLevel(1) the
            // result is the single top-level row.
            Assert.AreEqual(1, requirementDataSet.Requirement.Count);

            //Now expand to the second level
            requirement.ExpandToLevel(USER_ID_FRED_BLOGGS, 1, 2);

            //Make sure the first two levels are expanded
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1);
            // Level 2 shows the top row and its one child, 2 rows in all.
            Assert.AreEqual(2, requirementDataSet.Requirement.Count);

            //Now expand to the third level
            requirement.ExpandToLevel(USER_ID_FRED_BLOGGS, 1, 3);

            //Make sure the first three levels are expanded
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1);
            // Level 3 adds five more rows, for 7 in all.
            Assert.AreEqual(7, requirementDataSet.Requirement.Count);

            //Now expand fully
            requirement.ExpandToLevel(USER_ID_FRED_BLOGGS, 1, -1);

            //Make sure all the levels are expanded
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1);
            // -1 expands every level, so all 27 rows of project 1 show.
            Assert.AreEqual(27, requirementDataSet.Requirement.Count);

            //Now collapse to the third level
            requirement.ExpandToLevel(USER_ID_FRED_BLOGGS, 1, 3);
            // After collapsing back to three levels, expanding requirement 3 alone reveals its
            // direct children but keeps their own children hidden: the 7 rows at three levels plus
            // the 7 under requirement 3 make 14.
            requirement.Expand(USER_ID_FRED_BLOGGS, 1, 3);

            //Make sure the expand properly refreshes the first collapsed node
            //And doesn't show the second level that is supposed to be collapsed
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1);
            // This 14-row state is the one _06 starts from for user 2.
            Assert.AreEqual(14, requirementDataSet.Requirement.Count);
        }

        /// <summary>
        /// Tests the retrieval of requirements
        /// </summary>
        [Test,
        ElsaLixCase(56)]
        public void _06_ListRequirements()
        {
            //First get all requirements
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1);
            // The same visible set that _05 left for user 2.
            Assert.AreEqual(14, requirementDataSet.Requirement.Count, "Count of Requirements doesn't match");

            //Now get all requirements underneath the topmost ones
            requirementDataSet = requirement.RetrievePeersAndParent(USER_ID_FRED_BLOGGS, 1, "AAAAAAAAAAAC", false);
            // A depth-four path under requirement 3 returns the parent at row 0 and then the seven
            // siblings in order, 8 rows in all. The false flag leaves the result at those rows.
            Assert.AreEqual(8, requirementDataSet.Requirement.Count);
            Assert.AreEqual("Book Management", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("Ability to add new books to the system", requirementDataSet.Requirement[1].Name);
            Assert.AreEqual("Ability to completely erase all books stored in the system with one click", requirementDataSet.Requirement[7].Name);

            //Now get a requirement halfway along a hierarchy
            requirementDataSet = requirement.RetrievePeersChildrenAndParent(USER_ID_FRED_BLOGGS, 1, "AAAAAAAAA");
            // A depth-three path returns 13 rows. Requirement 3 and its first child appear at rows
            // 1 and 2, and row 12 is the last row.
            Assert.AreEqual(13, requirementDataSet.Requirement.Count);
            Assert.AreEqual("Online Library Management System", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("Book Management", requirementDataSet.Requirement[1].Name);
            Assert.AreEqual("Ability to add new books to the system", requirementDataSet.Requirement[2].Name);
            Assert.AreEqual("Administration Functions", requirementDataSet.Requirement[12].Name);
        }

        /// <summary>
        /// Tests the retrieval of lookups
        /// </summary>
        [Test,
        ElsaLixCase(57)]
        public void _07_LoadLookups()
        {
            DataSet dataSet;

            //First lets get the list of scope levels
            dataSet = requirement.RetrieveScopeLevels();
            // There are seven scope levels, ordered by something other than the id: row 3 has id 5
            // and the last row has id 4.
            Assert.AreEqual(7, dataSet.Tables["ScopeLevel"].Rows.Count);
            Assert.AreEqual(1, dataSet.Tables["ScopeLevel"].Rows[0]["ScopeLevelId"]);
            Assert.AreEqual("Requested", dataSet.Tables["ScopeLevel"].Rows[0]["Name"]);
            Assert.AreEqual(5, dataSet.Tables["ScopeLevel"].Rows[3]["ScopeLevelId"]);
            Assert.AreEqual("Accepted", dataSet.Tables["ScopeLevel"].Rows[3]["Name"]);
            Assert.AreEqual(4, dataSet.Tables["ScopeLevel"].Rows[6]["ScopeLevelId"]);
            Assert.AreEqual("Completed", dataSet.Tables["ScopeLevel"].Rows[6]["Name"]);
            
            //Now lets get the list of importance levels
            dataSet = requirement.RetrieveImportanceLevels();
            // There are four importance levels, and each name carries the numeric prefix that is
            // also seen in ImportanceName.
            Assert.AreEqual(4, dataSet.Tables["Importance"].Rows.Count);
            Assert.AreEqual(1, dataSet.Tables["Importance"].Rows[0]["ImportanceId"]);
            Assert.AreEqual("1 - Critical", dataSet.Tables["Importance"].Rows[0]["Name"]);

            //Now lets get the list of authors
            dataSet = requirement.RetrieveAuthors(1);
            // Authors are listed per project: three users for project 1, with user 2 first.
            Assert.AreEqual(3, dataSet.Tables["User"].Rows.Count);
            Assert.AreEqual(2, dataSet.Tables["User"].Rows[0]["UserId"]);
            Assert.AreEqual("Fred Bloggs", dataSet.Tables["User"].Rows[0]["Name"]);
        }

        /// <summary>
        /// Tests the operations performed as a user with lesser rights to make sure other user's hierarchy navigation
        /// data is kept separate and doens't change.
        /// </summary>
        [Test,
        ElsaLixCase(58)]
        public void _08_OperationsAsOtherUser()
        {
            //First get all requirements
            requirementDataSet = requirement.Retrieve(USER_ID_JOE_SMITH, 1);
            // No earlier test changed user 3's navigation rows, so all 27 rows show for user 3
            // even though user 2 is left with 14.
            Assert.AreEqual(27, requirementDataSet.Requirement.Count, "Count of Requirements doesn't match");

            //Check that the 2nd requirement is expanded
            requirementDataSet = requirement.RetrieveById(USER_ID_JOE_SMITH, 1, 3);
            // Requirement 3 reads as expanded for this user because expand state is stored per
            // user. The line after DeleteUserNavigationData shows that a user with no stored state
            // sees every row expanded.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn);

            //Collapse it
            requirement.Collapse(USER_ID_JOE_SMITH, 1, 3);

            //Check
            requirementDataSet = requirement.RetrieveById(USER_ID_JOE_SMITH, 1, 3);
            // The collapse is recorded only for user 3; user 2's flags for requirement 3 stay as
            // _05 left them.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn);

            //Now get the subset
            requirementDataSet = requirement.Retrieve(USER_ID_JOE_SMITH, 1);
            // Collapsing 3 hides 7 rows, so 27 − 7 = 20 rows remain visible.
            Assert.AreEqual(20, requirementDataSet.Requirement.Count, "Count of Requirements doesn't match");

            //Now collapse one of the nodes
            requirement.Collapse(USER_ID_JOE_SMITH, 1, 22);

            //Now make sure it's collapsed
            requirementDataSet = requirement.RetrieveById(USER_ID_JOE_SMITH, 1, 22);
            // Collapsing 22 marks it as collapsed and hides the rows under it: 23, 24 and 25.
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn);

            requirementDataSet = requirement.RetrieveById(USER_ID_JOE_SMITH, 1, 23);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn);

            // 24's expanded flag is reset as well, the same cascade seen when 13 was collapsed in
            // _05.
            requirementDataSet = requirement.RetrieveById(USER_ID_JOE_SMITH, 1, 24);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn);

            requirementDataSet = requirement.RetrieveById(USER_ID_JOE_SMITH, 1, 25);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].VisibleYn);

            //Now delete all the collapsed or expanded data
            requirement.DeleteUserNavigationData(USER_ID_JOE_SMITH);

            //Make sure that everything is now expanded
            requirementDataSet = requirement.Retrieve(USER_ID_JOE_SMITH, 1);
            // DeleteUserNavigationData takes only a user id, not a project. Afterwards this user
            // sees the full tree of 27 rows again.
            Assert.AreEqual(27, requirementDataSet.Requirement.Count, "Count of Requirements doesn't match");
        }

        /// <summary>
        /// Tests the rolling up of scope levels in the requirement hierarchy
        /// </summary>
        [Test,
        ElsaLixCase(59)]
        public void _09_TestScopeLevelRollup()
        {
            //First set the scope level of the third level requirement to Completed (Requirement #5)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            // Requirement 5 sits under requirement 3. Setting 5 to Completed and saving triggers
            // the scope-level roll-up to its parent.
            requirementDataSet.Requirement[0].ScopeLevelId = (int)Requirement.RequirementScopeLevel.Completed;
            requirement.Update(USER_ID_FRED_BLOGGS, 1, requirementDataSet);

            //Make sure the parent reflects this (requirement #3)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 3);
            // 3 now reads Completed, taking that value from its children once 5 joins them.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Make sure the child is also updated (requirement #5)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now set the child to Planned (requirement #5)
            requirementDataSet.Requirement[0].ScopeLevelId = (int)Requirement.RequirementScopeLevel.Planned;
            // The row being changed is the one fetched just above for requirement 5, so this
            // Update saves 5, not 3.
            requirement.Update(USER_ID_FRED_BLOGGS, 1, requirementDataSet);

            //Check parent reflects this (requirement #3)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 3);
            // A mixed set of child values rolls up to Partial on the parent.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Partial, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now check it's rolled down again (requirement #5)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            // The child keeps the value it was given, and only the parent's value is derived.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Planned, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now set it back to completed
            requirementDataSet.Requirement[0].ScopeLevelId = (int)Requirement.RequirementScopeLevel.Completed;
            requirement.Update(USER_ID_FRED_BLOGGS, 1, requirementDataSet);

            //Check parent reflects this (requirement #3)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 3);
            // Setting 5 back to Completed restores 3 to Completed, so the roll-up is recomputed on
            // each save in both directions.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now check it's rolled down again (requirement #5)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 5);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now lets check a double level roll-down and a double level roll-up
            //Check parent reflects that it's completed (requirement #3)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 3);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now check it's rolled down again (requirement #10)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 10);
            // 10 is Completed too, and it is the row saved next because it was the last one
            // fetched.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now set it to requested
            requirementDataSet.Requirement[0].ScopeLevelId = (int)Requirement.RequirementScopeLevel.Requested;
            requirement.Update(USER_ID_FRED_BLOGGS, 1, requirementDataSet);

            //Calculate what the parent roll-up will be and check parent reflects this (requirement #3)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 3);
            // 10's path AAAAAAAAAAAG, seen in _12, lies directly under 3's path AAAAAAAAA. Setting
            // 10 to Requested therefore turns 3 into Partial.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Partial, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now check it's rolled down again (requirement #10)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 10);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Requested, requirementDataSet.Requirement[0].ScopeLevelId);
            
            //Now set it back to completed
            requirementDataSet.Requirement[0].ScopeLevelId = (int)Requirement.RequirementScopeLevel.Completed;
            requirement.Update(USER_ID_FRED_BLOGGS, 1, requirementDataSet);

            //Check parent reflects this (requirement #3)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 3);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);

            //Now check it's rolled down again (requirement #10)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, 1, 10);
            // The saves in this test give project 1's rows a fresh last-update value. The SQL
            // statement that follows resets it to the fixed value that the last-update filter in
            // _11 searches for.
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);


            //Now lets fix the dates (because they got updated to be the current date, which will mess up some of the other reports)
            this.ExecuteNonQuery("UPDATE TST_REQUIREMENT SET LAST_UPDATE_DATE = '12/1/2003' WHERE PROJECT_ID = " + PROJECT_ID);

        }

        /// <summary>
        /// Tests the retrieval of the summary information for the requirements
        /// </summary>
        [Test,
        ElsaLixCase(60)]
        public void _10_RetrieveSummaryData()
        {
            DataSet dataSet;

            //Retrieve the summary for all releases
            dataSet = requirement.RetrieveProjectSummary(PROJECT_ID, -1);
            // -1 as the second argument means all releases. There is one row per scope level, 7 in
            // all, matching the list from _07.
            Assert.AreEqual(7, dataSet.Tables["RequirementSummary"].Rows.Count);
            Assert.AreEqual("Requested", dataSet.Tables["RequirementSummary"].Rows[0]["ScopeLevelName"]);
            // Columns are read by name: Total, and numeric-string columns such as "1". With
            // release 1 below, Requested's Total drops from 5 to 0 and Completed's column "1"
            // drops from 7 to 3.
            Assert.AreEqual(5, dataSet.Tables["RequirementSummary"].Rows[0]["Total"]);
            Assert.AreEqual("Completed", dataSet.Tables["RequirementSummary"].Rows[6]["ScopeLevelName"]);
            Assert.AreEqual(7, dataSet.Tables["RequirementSummary"].Rows[6]["1"]);

            //Retrieve the summary for just release #1
            dataSet = requirement.RetrieveProjectSummary(PROJECT_ID, 1);
            Assert.AreEqual(7, dataSet.Tables["RequirementSummary"].Rows.Count);
            Assert.AreEqual("Requested", dataSet.Tables["RequirementSummary"].Rows[0]["ScopeLevelName"]);
            Assert.AreEqual(0, dataSet.Tables["RequirementSummary"].Rows[0]["Total"]);
            Assert.AreEqual("Completed", dataSet.Tables["RequirementSummary"].Rows[6]["ScopeLevelName"]);
            Assert.AreEqual(3, dataSet.Tables["RequirementSummary"].Rows[6]["1"]);

            //Retrieve the incident count by requirement
            dataSet = requirement.RetrieveIncidentCount(PROJECT_ID, -1);
            // 16 rows across all releases and 14 for release 1. The requirement at row 3 has 2
            // incidents in total overall, but only 1 within release 1.
            Assert.AreEqual(16, dataSet.Tables["RequirementIncidentCount"].Rows.Count);
            Assert.AreEqual("Functional System Requirements", dataSet.Tables["RequirementIncidentCount"].Rows[0]["Name"]);
            Assert.AreEqual(0, dataSet.Tables["RequirementIncidentCount"].Rows[0]["IncidentOpenCount"]);
            Assert.AreEqual("Ability to add new books to the system", dataSet.Tables["RequirementIncidentCount"].Rows[3]["Name"]);
            Assert.AreEqual(2, dataSet.Tables["RequirementIncidentCount"].Rows[3]["IncidentTotalCount"]);

            //Retrieve the incident count by requirement for release #1
            dataSet = requirement.RetrieveIncidentCount(PROJECT_ID, 1);
            Assert.AreEqual(14, dataSet.Tables["RequirementIncidentCount"].Rows.Count);
            Assert.AreEqual("Functional System Requirements", dataSet.Tables["RequirementIncidentCount"].Rows[0]["Name"]);
            Assert.AreEqual(0, dataSet.Tables["RequirementIncidentCount"].Rows[0]["IncidentOpenCount"]);
            Assert.AreEqual("Ability to add new books to the system", dataSet.Tables["RequirementIncidentCount"].Rows[3]["Name"]);
            Assert.AreEqual(1, dataSet.Tables["RequirementIncidentCount"].Rows[3]["IncidentTotalCount"]);

            //Retrieve the reporting fields associated with requirements
            dataSet = requirement.RetrieveFieldsForReporting();
            // Seven reporting fields are returned, with captions in alphabetical order.
            Assert.AreEqual(7, dataSet.Tables["ArtifactField"].Rows.Count);
            Assert.AreEqual("Author", (string)dataSet.Tables["ArtifactField"].Rows[0]["Caption"]);
            Assert.AreEqual("Importance", (string)dataSet.Tables["ArtifactField"].Rows[1]["Caption"]);
            Assert.AreEqual("Owner", (string)dataSet.Tables["ArtifactField"].Rows[2]["Caption"]);
            Assert.AreEqual("Release", (string)dataSet.Tables["ArtifactField"].Rows[3]["Caption"]);
            Assert.AreEqual("Status", (string)dataSet.Tables["ArtifactField"].Rows[4]["Caption"]);
            Assert.AreEqual("Task Progress", (string)dataSet.Tables["ArtifactField"].Rows[5]["Caption"]);
            Assert.AreEqual("Test Coverage", (string)dataSet.Tables["ArtifactField"].Rows[6]["Caption"]);

            //Retrieve the requirement count by scope level and importance
            dataSet = requirement.RetrieveSummaryCount(PROJECT_ID, "ScopeLevelId", "ImportanceId");
            // The first field name picks the rows, shown by name in XAxis, here 4 scope levels.
            // The numbered columns are read by string key.
            Assert.AreEqual(4, dataSet.Tables["RequirementCount"].Rows.Count);
            Assert.AreEqual("Completed", dataSet.Tables["RequirementCount"].Rows[0]["XAxis"]);
            Assert.AreEqual(8, dataSet.Tables["RequirementCount"].Rows[0]["1"]);
            Assert.AreEqual("Requested", dataSet.Tables["RequirementCount"].Rows[3]["XAxis"]);
            Assert.AreEqual(4, dataSet.Tables["RequirementCount"].Rows[3]["3"]);

            //Retrieve the coverage summary by importance
            dataSet = requirement.RetrieveCoverageSummaryByImportance(PROJECT_ID, -1);
            // Six coverage-status rows, from Passed at row 0 to Not Covered at row 5, each with
            // numbered columns read by string key. -1 again means all releases.
            Assert.AreEqual(6, dataSet.Tables["RequirementsCoverage"].Rows.Count);
            Assert.AreEqual("Passed", dataSet.Tables["RequirementsCoverage"].Rows[0]["CoverageStatus"]);
            Assert.AreEqual(4, dataSet.Tables["RequirementsCoverage"].Rows[0]["1"]);
            Assert.AreEqual("Not Run", dataSet.Tables["RequirementsCoverage"].Rows[4]["CoverageStatus"]);
            Assert.AreEqual(1, dataSet.Tables["RequirementsCoverage"].Rows[4]["3"]);
            Assert.AreEqual("Not Covered", dataSet.Tables["RequirementsCoverage"].Rows[5]["CoverageStatus"]);
            Assert.AreEqual(2, dataSet.Tables["RequirementsCoverage"].Rows[5]["4"]);
		}

		/// <summary>
		/// Tests the retrieval of the requirements using the filter mechanism
		/// </summary>
        [Test,
        ElsaLixCase(95)]
        public void _11_RetrieveRequirementsWithFilters()
        {
            // Keys are field names and values are the filter values. The table is cleared before
            // each case so the criteria don't accumulate.
            Hashtable filters = new Hashtable();
            //First test filter by importance
            filters.Add("ImportanceId", (int)Requirement.RequirementImportance.Critical);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            // Critical importance matches 9 rows of project 1 for user 2.
            Assert.AreEqual(9, requirementDataSet.Requirement.Count);

            //Next by status
            filters.Clear();
            filters.Add("ScopeLevelId", (int)Requirement.RequirementScopeLevel.Completed);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            // 8 rows are Completed, a count that includes 5 and 10, which _09 left at Completed.
            Assert.AreEqual(8, requirementDataSet.Requirement.Count);

            //Next by coverage
            filters.Clear();
            // CoverageId values 1 to 13 are checked in turn against exact counts, several of them
            // 0. The counts depend on the seeded test results.
            filters.Add("CoverageId", 1);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(6, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 2);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 3);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(2, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 4);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(6, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 5);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(4, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 6);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(1, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 7);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 8);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(2, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 9);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(1, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 10);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 11);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 12);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("CoverageId", 13);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            
            //Next by progress
            filters.Clear();
            // The progress filters use user 1 as the caller; the trailing comments give each
            // value's meaning.
            filters.Add("ProgressId", 1);   //Not Started
            requirementDataSet = requirement.Retrieve(USER_ID_SYS_ADMIN, 1, filters);
            Assert.AreEqual(6, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("ProgressId", 2);   //In Progress
            requirementDataSet = requirement.Retrieve(USER_ID_SYS_ADMIN, 1, filters);
            Assert.AreEqual(11, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("ProgressId", 3);   //On Hold
            requirementDataSet = requirement.Retrieve(USER_ID_SYS_ADMIN, 1, filters);
            Assert.AreEqual(0, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("ProgressId", 4);   //OK (has incomplete tasks)
            requirementDataSet = requirement.Retrieve(USER_ID_SYS_ADMIN, 1, filters);
            Assert.AreEqual(6, requirementDataSet.Requirement.Count);
            filters.Clear();
            filters.Add("ProgressId", 5);   //Completed (has no incomplete tasks)
            requirementDataSet = requirement.Retrieve(USER_ID_SYS_ADMIN, 1, filters);
            Assert.AreEqual(8, requirementDataSet.Requirement.Count);

            //Next by author
            filters.Clear();
            filters.Add("AuthorId", USER_ID_JOE_SMITH);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(3, requirementDataSet.Requirement.Count);

            //Next by text name search in the Name and Description
            filters.Clear();
            filters.Add("Name", "books");
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            // A substring of Name or Description matches 7 rows.
            Assert.AreEqual(7, requirementDataSet.Requirement.Count);

            //Next by ID
            filters.Clear();
            filters.Add("RequirementId", 3);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            // Filtering by id returns just that one row.
            Assert.AreEqual(1, requirementDataSet.Requirement.Count);

            //Next by last updated date
            filters.Clear();
            filters.Add("LastUpdateDate", DateTime.Parse("12/1/2003"));
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            // The count of 14 depends on the UPDATE at the end of _09, which resets project 1's
            // LAST_UPDATE_DATE to the same value parsed here.
            Assert.AreEqual(14, requirementDataSet.Requirement.Count);

            //Next by multiple filters
            filters.Clear();
            filters.Add("Name", "associate");
            filters.Add("ImportanceId", (int)Requirement.RequirementImportance.Critical);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            // Separate keys are combined with AND: a name containing "associate" plus Critical
            // importance gives 3 rows.
            Assert.AreEqual(3, requirementDataSet.Requirement.Count);

            //Next by multiple instances of same field
            filters.Clear();
            ArrayList scopeLevelValues = new ArrayList();
            scopeLevelValues.Add((int)Requirement.RequirementScopeLevel.Partial);
            scopeLevelValues.Add((int)Requirement.RequirementScopeLevel.Planned);
            // An ArrayList value means any of the listed values. The loop below checks that every
            // returned row has one of the two scope levels.
            filters.Add("ScopeLevelId", scopeLevelValues);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(5, requirementDataSet.Requirement.Count);
            for (int i=0; i<requirementDataSet.Requirement.Count; i++)
            {
                Assert.IsTrue((requirementDataSet.Requirement[i].ScopeLevelId==(int)Requirement.RequirementScopeLevel.Partial || requirementDataSet.Requirement[i].ScopeLevelId==(int)Requirement.RequirementScopeLevel.Planned));
            }

            //Next by custom list
            filters.Clear();
            // The custom list field List01 = 2 matches only requirement 4. Its List02 is null and
            // its Text01 holds the seeded text asserted below.
            filters.Add("List01", 2);
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(1, requirementDataSet.Requirement.Count);
            Assert.AreEqual(4, requirementDataSet.Requirement[0].RequirementId);
            Assert.AreEqual(2, requirementDataSet.Requirement[0].List01);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsList02Null());

            Assert.AreEqual("http://www.libraries.org", requirementDataSet.Requirement[0].Text01);

            filters.Clear();
            // A fragment of the stored Text01 value is enough to match, and it returns the same
            // single row.
            filters.Add("Text01", "http://www");
            requirementDataSet = requirement.Retrieve(USER_ID_FRED_BLOGGS, 1, filters);
            Assert.AreEqual(1, requirementDataSet.Requirement.Count);
            Assert.AreEqual(4, requirementDataSet.Requirement[0].RequirementId);
            Assert.AreEqual(2, requirementDataSet.Requirement[0].List01);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsList02Null());

            Assert.AreEqual("http://www.libraries.org", requirementDataSet.Requirement[0].Text01);
		}

        /// <summary>
        /// Tests the move functionality
        /// </summary>
        [Test,
        ElsaLixCase(97)]
        public void _12_MoveRequirements()
        {
            //Show that each move direction is working
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 10);
            // Move places the first id directly in front of the second. Siblings 6 to 10 start at
            // slots C to G under AAAAAAAAA. Taking 6 out of C shifts 7 to 10 up one slot, and
            // inserting 6 before 10 leaves 6 at F and 10 at G.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 6);
            Assert.AreEqual("AAAAAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 7);
            Assert.AreEqual("AAAAAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 10);
            Assert.AreEqual("AAAAAAAAAAAG", requirementDataSet.Requirement[0].IndentLevel);
            // Moving 6 in front of 7 restores the starting order: 6 at C and 7 at D.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 7);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 6);
            Assert.AreEqual("AAAAAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 7);
            Assert.AreEqual("AAAAAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 10);
            Assert.AreEqual("AAAAAAAAAAAG", requirementDataSet.Requirement[0].IndentLevel);

            // Moving 6 in front of requirement 1, the top-level AAA row, puts 6 at AAA. The old
            // tree shifts under AAB, so 7, which moved up into 6's old slot C, reads AABAAAAAAAAC.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 1);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 6);
            Assert.AreEqual("AAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 7);
            Assert.AreEqual("AABAAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 1);
            Assert.AreEqual("AAB", requirementDataSet.Requirement[0].IndentLevel);
            // Moving 6 back in front of 7 removes the top-level AAA row. The tree shifts back to
            // AAA paths, and 6 and 7 return to C and D.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 7);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 6);
            Assert.AreEqual("AAAAAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 7);
            Assert.AreEqual("AAAAAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 1);
            Assert.AreEqual("AAA", requirementDataSet.Requirement[0].IndentLevel);

            // With -1 there is no target. 6 lands at AAAAAAAAF, right after requirement 22 at
            // AAAAAAAAE, at depth three rather than its original depth four.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, -1);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 6);
            Assert.AreEqual("AAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 7);
            Assert.AreEqual("AAAAAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            // Moving 6 in front of 7 again returns it to depth four at C.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 7);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 6);
            Assert.AreEqual("AAAAAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 7);
            Assert.AreEqual("AAAAAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);


            //Now we want to check that moving a requirement with children will move the children as well
            //Going down
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, 22);
            // A row's children move with it. 13 leaves C, so 19 moves up from D to C, and 13 is
            // placed in front of 22 at D. Its child 14 follows as AAAAAAAADAAA, and 22 stays at E.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 13);
            Assert.AreEqual("AAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 14);
            Assert.AreEqual("AAAAAAAADAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 19);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 22);
            Assert.AreEqual("AAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel);

            //Going back up
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, 19);
            // 19 is at C, so moving 13 in front of it gives 13 slot C and sends 19 back to D.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 13);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 14);
            Assert.AreEqual("AAAAAAAACAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 19);
            Assert.AreEqual("AAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 22);
            Assert.AreEqual("AAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel);

            //Going up
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, 3);
            // Moving 13 up in front of 3 at AAAAAAAAA: 13 takes A, 3 becomes B and 14 follows as
            // AAAAAAAAAAAA. 19 stays at D because only the slots between A and C shift.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 13);
            Assert.AreEqual("AAAAAAAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 14);
            Assert.AreEqual("AAAAAAAAAAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 19);
            Assert.AreEqual("AAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 3);
            Assert.AreEqual("AAAAAAAAB", requirementDataSet.Requirement[0].IndentLevel);

            //Going back down
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, 19);
            // Moving 13 back in front of 19 restores 13 at C, 19 at D and 3 at A.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 13);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 14);
            Assert.AreEqual("AAAAAAAACAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 19);
            Assert.AreEqual("AAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 3);
            Assert.AreEqual("AAAAAAAAA", requirementDataSet.Requirement[0].IndentLevel);

            // With -1, 13 and its child go after 22. Removing 13 moves 19 to C and 22 to D, and
            // then 13 is added at E.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, -1);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 13);
            Assert.AreEqual("AAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 14);
            Assert.AreEqual("AAAAAAAAEAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 19);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            // This last move restores 13 at C, 14 beneath it and 19 at D, the positions that _13
            // expects.
            requirement.Move(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, 19);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 13);
            Assert.AreEqual("AAAAAAAAC", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 14);
            Assert.AreEqual("AAAAAAAACAAA", requirementDataSet.Requirement[0].IndentLevel);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 19);
            Assert.AreEqual("AAAAAAAAD", requirementDataSet.Requirement[0].IndentLevel);
        }

        /// <summary>
        /// Tests the copy functionality
        /// </summary>
        [Test,
        ElsaLixCase(98)]
        public void _13_CopyRequirements()
        {
            //Show that each copy destination is working
            int newRequirementId = requirement.Copy(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 10);
            // Copy inserts a new row in front of the target, as Move does, but leaves the source
            // in place and returns the new id. Here the copy of 6 lands at G, 10's old slot.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            Assert.AreEqual("AAAAAAAAAAAG", requirementDataSet.Requirement[0].IndentLevel);
            // The copy's name is the source's name prefixed with "Copy of". Description,
            // importance, scope level and release are carried over.
            Assert.AreEqual("Copy of Ability to delete existing books in the system", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("The ability to mark books as inactive, since technically nothing can get truly deleted for archival purposes.", requirementDataSet.Requirement[0].Description);
            Assert.AreEqual((int)Requirement.RequirementImportance.Critical, requirementDataSet.Requirement[0].ImportanceId);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].ReleaseId);
            // The copy reports non-zero coverage counts, so it has test coverage of its own rather
            // than starting uncovered.
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountPassed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountFailed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountCaution);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountBlocked);  //Covered

            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 10);
            // 10 is pushed from G to H, and it returns to G once the copy is deleted.
            Assert.AreEqual("AAAAAAAAAAAH", requirementDataSet.Requirement[0].IndentLevel);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 10);
            Assert.AreEqual("AAAAAAAAAAAG", requirementDataSet.Requirement[0].IndentLevel);


            newRequirementId = requirement.Copy(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, 1);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            // Copying in front of requirement 1 gives a top-level copy at AAA, which shifts 1 to
            // AAB until the delete.
            Assert.AreEqual("AAA", requirementDataSet.Requirement[0].IndentLevel);
            Assert.AreEqual("Copy of Ability to delete existing books in the system", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("The ability to mark books as inactive, since technically nothing can get truly deleted for archival purposes.", requirementDataSet.Requirement[0].Description);
            Assert.AreEqual((int)Requirement.RequirementImportance.Critical, requirementDataSet.Requirement[0].ImportanceId);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].ReleaseId);
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountPassed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountFailed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountCaution);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountBlocked);  //Covered

            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 1);
            Assert.AreEqual("AAB", requirementDataSet.Requirement[0].IndentLevel);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 1);
            Assert.AreEqual("AAA", requirementDataSet.Requirement[0].IndentLevel);


            newRequirementId = requirement.Copy(USER_ID_FRED_BLOGGS, PROJECT_ID, 6, -1);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            // With -1 the copy goes to AAAAAAAAF, the same slot that Move used after 22.
            Assert.AreEqual("AAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel);
            Assert.AreEqual("Copy of Ability to delete existing books in the system", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("The ability to mark books as inactive, since technically nothing can get truly deleted for archival purposes.", requirementDataSet.Requirement[0].Description);
            Assert.AreEqual((int)Requirement.RequirementImportance.Critical, requirementDataSet.Requirement[0].ImportanceId);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].ReleaseId);
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountPassed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountFailed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountCaution);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountBlocked);  //Covered

            // The copy is deleted without further checks, which leaves the tree as _12 left it.
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);


            //Now lets check copying a parent requirement (recursive copy)
            newRequirementId = requirement.Copy(USER_ID_FRED_BLOGGS, PROJECT_ID, 13, 22);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            // Copying 13 in front of 22 copies 13's child as well. The parent copy is an expanded
            // summary with a null description and a null release.
            Assert.AreEqual("AAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel);
            Assert.AreEqual("Copy of Author Management", requirementDataSet.Requirement[0].Name);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsDescriptionNull());
            Assert.AreEqual((int)Requirement.RequirementImportance.High, requirementDataSet.Requirement[0].ImportanceId);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsReleaseIdNull());
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Partial, requirementDataSet.Requirement[0].ScopeLevelId);
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn, "SummaryYn1");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn, "ExpandedYn1");

            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 22);
            // 22 shifts from E to F while the copy exists.
            Assert.AreEqual("AAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel);
            // No id is at hand for the copied child, so it is fetched by its expected path: the
            // copy's path plus AAA.
            requirementDataSet = requirement.RetrieveByIndentLevel(USER_ID_FRED_BLOGGS, PROJECT_ID, "AAAAAAAAEAAA");
            Assert.AreEqual("AAAAAAAAEAAA", requirementDataSet.Requirement[0].IndentLevel);
            Assert.AreEqual("Ability to add new authors to the system", requirementDataSet.Requirement[0].Name);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsDescriptionNull());
            Assert.AreEqual((int)Requirement.RequirementImportance.High, requirementDataSet.Requirement[0].ImportanceId);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].ReleaseId);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Planned, requirementDataSet.Requirement[0].ScopeLevelId);
            // The copied child is itself a summary, so the copy reaches deeper than one level.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn, "SummaryYn2");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn, "ExpandedYn2");

            // The copy is collapsed before it is deleted, and afterwards 22 is back at E.
            requirement.Collapse(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, 22);
            Assert.AreEqual("AAAAAAAAE", requirementDataSet.Requirement[0].IndentLevel);



            
            //Now lets check copying a requirement with child requirements (first level only)
            newRequirementId = requirement.Copy(USER_ID_FRED_BLOGGS, PROJECT_ID, 3, -1);
            // Copying requirement 3 to the end gives AAAAAAAAF, and the summary copy reports 17
            // covering results in total.
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            Assert.AreEqual("AAAAAAAAF", requirementDataSet.Requirement[0].IndentLevel);
            Assert.AreEqual("Copy of Book Management", requirementDataSet.Requirement[0].Name);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsDescriptionNull());
            Assert.AreEqual((int)Requirement.RequirementImportance.Critical, requirementDataSet.Requirement[0].ImportanceId);
            Assert.IsTrue(requirementDataSet.Requirement[0].IsReleaseIdNull());
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn, "SummaryYn1");
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].ExpandedYn, "ExpandedYn1");
            Assert.AreEqual(17, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual(8, requirementDataSet.Requirement[0].CoverageCountPassed);  //Covered
            Assert.AreEqual(3, requirementDataSet.Requirement[0].CoverageCountFailed);  //Covered
            Assert.AreEqual(1, requirementDataSet.Requirement[0].CoverageCountCaution);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountBlocked);  //Covered


            // The first copied child is found at the copy's path plus AAA. It keeps its
            // description, release and coverage, and AttachmentsYn shows it carries attachments.
            requirementDataSet = requirement.RetrieveByIndentLevel(USER_ID_FRED_BLOGGS, PROJECT_ID, "AAAAAAAAFAAA");
            Assert.AreEqual("AAAAAAAAFAAA", requirementDataSet.Requirement[0].IndentLevel);
            Assert.AreEqual("Ability to add new books to the system", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("The ability to add new books into the system, complete with ISBN, publisher and other related information", requirementDataSet.Requirement[0].Description);
            Assert.AreEqual((int)Requirement.RequirementImportance.Critical, requirementDataSet.Requirement[0].ImportanceId);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].ReleaseId);
            Assert.AreEqual((int)Requirement.RequirementScopeLevel.Completed, requirementDataSet.Requirement[0].ScopeLevelId);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn, "SummaryYn2");
            Assert.AreEqual("N", requirementDataSet.Requirement[0].ExpandedYn, "ExpandedYn2");
            Assert.AreEqual(3, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual(2, requirementDataSet.Requirement[0].CoverageCountPassed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountFailed);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountCaution);  //Covered
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountBlocked);  //Covered
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].AttachmentsYn);  //Attachments

            // Collapse, then delete, as with the previous recursive copy.
            requirement.Collapse(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID, newRequirementId);
        }

        /// <summary>
        /// Tests the export functionality to move from one project to another
        /// </summary>
        [Test,
        ElsaLixCase(358)]
        public void _14_ExportRequirements()
        {
            //Insert a new project first
            Project project = new Project();
            // A new project is created as the export destination and deleted at the end of the
            // test.
            int destProjectId = project.Insert("Test Export Project", "", "", true);

            //Now do the copy where we restart the numbering (i.e. create a top level requirement)
            requirementId1 = requirement.Export(USER_ID_FRED_BLOGGS, PROJECT_ID, 3, destProjectId);

            //Now lets check the top-level requirement
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, destProjectId, requirementId1);
            // Export copies requirement 3 and its children into the other project as a new
            // top-level requirement, and requirementId1 is reused for its id.
            Assert.AreEqual("Book Management", requirementDataSet.Requirement[0].Name);
            // In the destination the coverage count is 0, unlike with Copy inside a project, while
            // the summary flag is kept.
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].SummaryYn);
            Assert.AreEqual("N", requirementDataSet.Requirement[0].AttachmentsYn);

            //Check the child requirements
            requirementDataSet = requirement.RetrieveChildren(USER_ID_FRED_BLOGGS, destProjectId, requirementDataSet.Requirement[0].IndentLevel, true);
            // RetrieveChildren on the exported parent's path finds the 7 exported children, the
            // same seven siblings listed in _06.
            Assert.AreEqual(7, requirementDataSet.Requirement.Count);

            Assert.AreEqual("Ability to add new books to the system", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].CoverageCountTotal);  //Covered
            Assert.AreEqual("N", requirementDataSet.Requirement[0].SummaryYn);
            // The first child still has attachments in the new project; the last child has none.
            Assert.AreEqual("Y", requirementDataSet.Requirement[0].AttachmentsYn);

            Assert.AreEqual("Ability to completely erase all books stored in the system with one click", requirementDataSet.Requirement[6].Name);
            Assert.AreEqual(0, requirementDataSet.Requirement[6].CoverageCountTotal);  //Covered
            Assert.AreEqual("N", requirementDataSet.Requirement[6].SummaryYn);
            Assert.AreEqual("N", requirementDataSet.Requirement[6].AttachmentsYn);

            //Lastly delete the destination project
            project.Delete(USER_ID_FRED_BLOGGS, destProjectId);
        }

        /// <summary>
        /// Tests the rollup of task progress and effort from child requirements and tasks to summary tasks
        /// </summary>
        [Test,
        ElsaLixCase(381)]
        public void _15_TaskProgressAndEffortRollups()
        {
            //Add a parent and two child requirements
            //When this is done indent the two child requirements
            requirementId1 = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Accepted, 2, -1, Requirement.RequirementImportance.Float, "Parent Requirement", "", -1);
            // The two children are added with planned effort 120 and 180, while the parent above
            // was added with -1.
            requirementId2 = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Accepted, 2, -1, Requirement.RequirementImportance.Float, "Child Requirement 1", "", 120);
            requirementId3 = requirement.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, -1, -1, Requirement.RequirementScopeLevel.Accepted, 2, -1, Requirement.RequirementImportance.Float, "Child Requirement 2", "", 180);
            // Indenting each child in turn makes both of them children of the parent. After the
            // first indent moves child 1 under the parent, child 2 moves up, and the row above it
            // at top level is the parent, not child 1.
            requirement.Indent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId2);
            requirement.Indent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId3);

            //Check that the rollup is correct for the parent (two children with planned effort = 120 + 180)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            // The parent's planned effort is the sum of its children's, 120 + 180 = 300, replacing
            // the null it was inserted with.
            Assert.AreEqual(300, requirementDataSet.Requirement[0].PlannedEffort);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskCount);

            //Change the second child's planned effort to be 210
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId3);
            requirementDataSet.Requirement[0].PlannedEffort = 210;
            requirement.Update(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementDataSet);

            //Check that the rollup is correct for the parent (total planned effort = 330 at this point)
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            // Raising child 2 to 210 makes the Update re-sum the parent: 120 + 210 = 330.
            Assert.AreEqual(330, requirementDataSet.Requirement[0].PlannedEffort);


            //Now we need to add four tasks, two associated with each of the child requirements
            //We should get 105 and 170 cumulative estimated effort (275 total)
            //With all of them not started
            Task task = new Task();
            // The third argument links each task to a requirement. Estimates of 60 and 45 go to
            // child 1 (105) and 100 and 70 to child 2 (170), 275 in all.
            int taskId1 = task.Insert(USER_ID_JOE_SMITH, PROJECT_ID, requirementId2, -1, -1, -1, "Task 1", "", System.DateTime.Now.AddDays(1), System.DateTime.Now.AddDays(2), 0, 60, -1);
            int taskId2 = task.Insert(USER_ID_JOE_SMITH, PROJECT_ID, requirementId2, -1, -1, -1, "Task 2", "", System.DateTime.Now.AddDays(1), System.DateTime.Now.AddDays(2), 0, 45, -1);
            int taskId3 = task.Insert(USER_ID_JOE_SMITH, PROJECT_ID, requirementId3, -1, -1, -1, "Task 2", "", System.DateTime.Now.AddDays(1), System.DateTime.Now.AddDays(2), 0, 100, -1);
            int taskId4 = task.Insert(USER_ID_JOE_SMITH, PROJECT_ID, requirementId3, -1, -1, -1, "Task 2", "", System.DateTime.Now.AddDays(1), System.DateTime.Now.AddDays(2), 0, 70, -1);

            //Check that the rollup is correct for the parent
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            Assert.AreEqual(330, requirementDataSet.Requirement[0].PlannedEffort);
            // TaskEstimatedEffort sums all four estimates, 275, and TaskActualEffort also reads
            // 275 although no actual effort has been entered.
            Assert.AreEqual(275, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            Assert.AreEqual(4, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            // All four tasks are not started, so 100 percent falls in the not-started bucket.
            Assert.AreEqual(100, requirementDataSet.Requirement[0].TaskPercentNotStart);
            Assert.AreEqual(275, requirementDataSet.Requirement[0].TaskActualEffort);

            //Now we want to test out the different task statuses, so make one of the tasks (#1) late-start
            //The cumulative effort should be the same
            DataSets.TaskData taskData = task.RetrieveById(taskId1);
            // A start date in the past is what makes task 1 late-start.
            taskData.Task[0].StartDate = System.DateTime.Now.AddDays(-1);
            task.Update(taskData, 2);

            //Check that the rollup is correct for the parent
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            Assert.AreEqual(330, requirementDataSet.Requirement[0].PlannedEffort);
            Assert.AreEqual(275, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            Assert.AreEqual(4, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            // Only the percentage buckets change, to 21 late start and 78 not started, which sum
            // to 99; the effort totals stay at 275.
            Assert.AreEqual(21, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            Assert.AreEqual(78, requirementDataSet.Requirement[0].TaskPercentNotStart);
            Assert.AreEqual(275, requirementDataSet.Requirement[0].TaskActualEffort);

            //Now make task #3 late-finish and 50% complete
            taskData = task.RetrieveById(taskId3);
            taskData.Task[0].StartDate = System.DateTime.Now.AddDays(-2);
            taskData.Task[0].EndDate = System.DateTime.Now.AddDays(-1);
            taskData.Task[0].TaskStatusId = 2;
            taskData.Task[0].CompletionPercent = 50;
            // Task 3 gets actual effort 90 against its estimate of 100, 50 percent completion, and
            // both dates in the past.
            taskData.Task[0].ActualEffort = 90;
            task.Update(taskData, 2);

            //Check that the rollup is correct for the parent
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            Assert.AreEqual(330, requirementDataSet.Requirement[0].PlannedEffort);
            Assert.AreEqual(275, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            // Actual effort becomes 60 + 45 + 90 + 70 = 265, while the estimate stays at 275.
            Assert.AreEqual(265, requirementDataSet.Requirement[0].TaskActualEffort);
            Assert.AreEqual(4, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            Assert.AreEqual(22, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(17, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            Assert.AreEqual(60, requirementDataSet.Requirement[0].TaskPercentNotStart);

            //Now delete one of the tasks and unlink another and recheck
            task.Delete(taskId2);
            // Deleting task 2 and unlinking task 4 both take those tasks out of the roll-up.
            task.RemoveRequirementAssociation(taskId4);

            //Check that the rollup is correct for the parent
            //Now the total cumulative effort should only be 160 = 100 (#3} + 60 {#1}
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            Assert.AreEqual(330, requirementDataSet.Requirement[0].PlannedEffort);
            // Tasks 1 and 3 remain: estimates 60 + 100 = 160, actuals 60 + 90 = 150, two tasks.
            Assert.AreEqual(160, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            Assert.AreEqual(150, requirementDataSet.Requirement[0].TaskActualEffort);
            Assert.AreEqual(2, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            Assert.AreEqual(40, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(30, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            Assert.AreEqual(30, requirementDataSet.Requirement[0].TaskPercentNotStart);

            //Now update the hierarchy modifying the parentage of the requirements
            requirement.Outdent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId3);

            //Check that the rollup is correct for the parent
            //Now the total cumulative effort should only be 60 {#1}
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            // After the outdent child 2 is no longer under the parent, so only child 1 counts:
            // planned effort 120, one task with estimate and actual 60, all of it late start.
            Assert.AreEqual(120, requirementDataSet.Requirement[0].PlannedEffort);
            Assert.AreEqual(60, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            Assert.AreEqual(60, requirementDataSet.Requirement[0].TaskActualEffort);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            Assert.AreEqual(100, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentNotStart);

            //Now put it back and check that the data is restored
            requirement.Indent(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId3);

            //Check that the rollup is correct for the parent
            //Now the total cumulative effort should only be 160 = 100 (#3} + 60 {#1}
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            // Indenting child 2 again makes it a child of the parent and restores 330, 160, 150
            // and the same percentages.
            Assert.AreEqual(330, requirementDataSet.Requirement[0].PlannedEffort);
            Assert.AreEqual(160, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            Assert.AreEqual(150, requirementDataSet.Requirement[0].TaskActualEffort);
            Assert.AreEqual(2, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            Assert.AreEqual(40, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(30, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            Assert.AreEqual(30, requirementDataSet.Requirement[0].TaskPercentNotStart);

            //Now remove the other requirement
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId2);

            //Check that the rollup is correct for the parent
            //Now the total cumulative effort should only be 100 (#3}
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            // With child 1 deleted only child 2 remains: planned effort 210 and task 3 alone,
            // estimate 100 and actual 90. Task 3 is 50 percent complete, and its effort shows as
            // 50 late finish and 50 not started.
            Assert.AreEqual(210, requirementDataSet.Requirement[0].PlannedEffort);
            Assert.AreEqual(100, requirementDataSet.Requirement[0].TaskEstimatedEffort);
            Assert.AreEqual(90, requirementDataSet.Requirement[0].TaskActualEffort);
            Assert.AreEqual(1, requirementDataSet.Requirement[0].TaskCount);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentOnTime);
            Assert.AreEqual(0, requirementDataSet.Requirement[0].TaskPercentLateStart);
            Assert.AreEqual(50, requirementDataSet.Requirement[0].TaskPercentLateFinish);
            Assert.AreEqual(50, requirementDataSet.Requirement[0].TaskPercentNotStart);

            //Lastly, delete the other tasks and parent requirement
            task.Delete(taskId1);
            // Task 4 is deleted even though it was unlinked earlier. Child 1 was already deleted
            // above, so only child 2 and the parent remain to remove.
            task.Delete(taskId3);
            task.Delete(taskId4);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId3);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
        }

        /// <summary>
        /// Tests the conversion of an incident to a requirement
        /// </summary>
        [Test,
        ElsaLixCase(385)]
        public void _16_CreateFromIncident()
        {
            //First lets create a new release
            Release release = new Release();
            // The new incident refers to this release in project 3, so it is deleted last, after
            // the incident and the requirement made from it.
            int releaseId = release.Insert(USER_ID_FRED_BLOGGS, PROJECT_ID*3, 2, "Release 1", "", "1.0", -1, true, false, System.DateTime.Parse("4/1/2004"), System.DateTime.Parse("4/30/2004"), 2, 0);

            //Now lets create a new incident
            Incident incident = new Incident();
            // The trailing 125 is the value that the new requirement's planned effort is expected
            // to take.
            int newIncidentId = incident.Insert(PROJECT_ID*3, -1, -1, 2, 3, -1, "Incident 1", "Incident 1 Description", releaseId, releaseId, -1, -1, -1, Branonor.ElsaLix.Business.DataAccess.NullParameterDateTime, Branonor.ElsaLix.Business.DataAccess.NullParameterDateTime, 0, 125, 130);
            // A resolution is added so that its text appears in the requirement's description.
            incident.InsertResolution(newIncidentId, "Resolution 1", DateTime.Now, 2);

            //Now lets convert it into a requirement
            requirementId1 = requirement.CreateFromIncident(newIncidentId, 2);

            //Test the new requirement data
            requirementDataSet = requirement.RetrieveById(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            // The name comes from the incident name, and the description joins the incident
            // description and the resolution text with a newline and a space.
            Assert.AreEqual("Incident 1", requirementDataSet.Requirement[0].Name);
            Assert.AreEqual("Incident 1 Description\n Resolution 1", requirementDataSet.Requirement[0].Description);    //Create automatically from the description and resolution data
            Assert.AreEqual(2, requirementDataSet.Requirement[0].AuthorId);        //Should be incident reporter ID
            Assert.AreEqual(3, requirementDataSet.Requirement[0].OwnerId);       //Should be incident owner ID
            Assert.AreEqual(releaseId, requirementDataSet.Requirement[0].ReleaseId);     //Should be incident detected 
            Assert.AreEqual(125, requirementDataSet.Requirement[0].PlannedEffort);      //Should be incident estimated effort

            //Lastly delete the newly created requirement, incident and release
            incident.Delete(newIncidentId);
            requirement.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, requirementId1);
            release.Delete(USER_ID_FRED_BLOGGS, PROJECT_ID*3, releaseId);
        }

        /// <summary>
        /// Finally clean-up the data we've created
        /// </summary>
        [Test]
        public void _XX_CleanUp()
        {
            //Lastly, cleanup old versioning records
            this.ExecuteNonQuery("DELETE FROM TST_ARTIFACT_HISTORY WHERE ARTIFACT_HISTORY_ID > " + lastArtifactHistoryId.ToString());
        }
	}
}
