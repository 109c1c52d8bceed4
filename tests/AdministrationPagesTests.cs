/*
 * Exercises the administration pages in two ways: through the running site, driven by a small HTTP
 * client, and through the business managers directly against the test database. The client keeps
 * one cookie container for the whole fixture, so the session from the log-in in the one-time setup
 * carries into every site test. Each post-back rebuilds the form from the last page body and posts
 * it to the last URL, so a test must open a page before posting. The site is started by a shell
 * script on configurable ports and stopped after the fixture. Tests that change settings,
 * transitions, memberships or templates put them back or delete them afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// A browser for the tests: keeps the cookies of the session, and posts an ASP.NET form back with its fields
    /// (__VIEWSTATE, __EVENTVALIDATION, the inputs as the page shows them) and the event target
    /// </summary>
    internal class AdministrationSiteClient
    {
        /// <summary>
        /// One container for every request of this client: the authentication cookie set by the
        /// log-in post is sent back with each later request, which keeps the tests logged in.
        /// </summary>
        private readonly CookieContainer cookies = new CookieContainer();
        /// <summary>
        /// Put in front of any URL that does not start with "http", e.g. "/Login.aspx" becomes the
        /// base address followed by that path.
        /// </summary>
        private readonly string baseUrl;

        public AdministrationSiteClient(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        /// <summary>The address the last request ended at (after redirects)</summary>
        public string Url { get; private set; }

        /// <summary>The page the last request returned</summary>
        public string Body { get; private set; }

        /// <summary>The HTTP status of the last request</summary>
        public int Status { get; private set; }

        /// <summary>
        /// Plain GET; it sets Url, Body and Status like any request, so a following PostBack posts
        /// this page's form.
        /// </summary>
        public string Get(string url)
        {
            return Send(url, null);
        }

        /// <summary>
        /// Posts the current page back: its fields, changed by the given values (null removes a field, e.g. an
        /// unticked check box), and the event target (a link button) if any
        /// </summary>
        public string PostBack(IDictionary<string, string> values, string eventTarget = "")
        {
            // Starts from every field of the last page, hidden ones such as the view state
            // included, so the server gets the form a browser would submit; this needs Body from
            // an earlier request.
            Dictionary<string, string> form = Fields(Body);
            // An empty target means a button post: the button's own name and value must then be in
            // values, since Fields leaves submit inputs out.
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = "";
            if (values != null)
            {
                foreach (KeyValuePair<string, string> value in values)
                {
                    // A null value drops the field, which is how an unticked check box is posted:
                    // a browser sends nothing for it.
                    if (value.Value == null)
                    {
                        form.Remove(value.Key);
                    }
                    else
                    {
                        // Fields the page does not show are added as well, e.g. the name and value
                        // of the clicked button.
                        form[value.Key] = value.Value;
                    }
                }
            }
            // Keys and values are URL-encoded and joined in dictionary order, e.g. "Log In" goes
            // out as "Log+In".
            string data = String.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value)));
            // Posts to Url, the address after any redirect, which is the page the form came from.
            return Send(Url, data);
        }

        private string Send(string url, string data)
        {
            // A URL starting with "http" is used as it is; anything else is taken as a path on the
            // base address.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url.StartsWith("http") ? url : this.baseUrl + url);
            request.CookieContainer = this.cookies;
            // Redirects are followed, so a redirect to the log-in page shows up in Url rather than
            // in Status.
            request.AllowAutoRedirect = true;
            // The timeout is in milliseconds: five minutes for each request.
            request.Timeout = 300000;
            if (data != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // The body is written only after method and content type are set, since the
                // headers can no longer change once the request stream is open.
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception) when (exception.Response != null)
            {
                // An error status such as 404 or 500 arrives as a WebException that carries the
                // response; taking that response records the status and the error page instead of
                // throwing here. Failures with no response, such as a refused connection, still
                // throw.
                response = (HttpWebResponse)exception.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // Status, Url and Body are all overwritten by each request, so they always
                // describe the latest one.
                Status = (int)response.StatusCode;
                Url = response.ResponseUri.ToString();
                Body = reader.ReadToEnd();
            }
            return Body;
        }

        /// <summary>The fields a browser posts with a form: inputs (ticked boxes only), lists, text areas</summary>
        public static Dictionary<string, string> Fields(string body)
        {
            // Keys are the posted field names; a name met twice keeps the value seen last.
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(body, "<input[^>]*>"))
            {
                string name = Attribute(input.Value, "name");
                // An input without a type attribute counts as a text box, as in HTML.
                string type = (Attribute(input.Value, "type") ?? "text").ToLowerInvariant();
                // Inputs without a name are never posted; buttons are posted only when clicked,
                // which the caller adds through PostBack's values.
                if (name == null || type == "submit" || type == "button" || type == "image")
                {
                    continue;
                }
                // Unticked check boxes and radio buttons are left out, as a browser would;
                // presence of the key therefore means ticked, which the tests rely on when they
                // flip and compare boxes.
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(input.Value, "\\schecked"))
                {
                    continue;
                }
                // A ticked box without a value posts "on", as browsers do; any other input without
                // one posts an empty string.
                fields[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            // Group 1 is the list's name and group 2 the markup of its options; Singleline lets
            // the options span lines.
            foreach (Match select in Regex.Matches(body, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The first option marked selected, otherwise the first option, which is what a
                // browser submits for a single-choice list; a list with no options posts an empty
                // value.
                Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*>");
                if (!option.Success)
                {
                    option = Regex.Match(select.Groups[2].Value, "<option[^>]*>");
                }
                fields[HttpUtility.HtmlDecode(select.Groups[1].Value)] = option.Success ? (Attribute(option.Value, "value") ?? "") : "";
            }
            foreach (Match textArea in Regex.Matches(body, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                // The area's content is its value, HTML-decoded, e.g. "a &amp; b" becomes "a & b".
                fields[HttpUtility.HtmlDecode(textArea.Groups[1].Value)] = HttpUtility.HtmlDecode(textArea.Groups[2].Value);
            }
            return fields;
        }

        /// <summary>The (decoded) value of an attribute of a tag, null if it has none</summary>
        public static string Attribute(string tag, string name)
        {
            // Only a double-quoted value preceded by whitespace is found, e.g. in <input
            // type="text" name="x"> the name gives "x", while an unquoted or single-quoted
            // attribute gives null.
            Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        /// <summary>The event targets of the link buttons of the page whose name contains a text, in page order</summary>
        public List<string> PostBackTargets(string nameContains)
        {
            // Link buttons render href="javascript:__doPostBack('target','')" with the quotes
            // encoded as &#39;; only calls with an empty argument match, and the target runs up to
            // the next "&". Order matters: tests pick a row's button by its index.
            return Regex.Matches(Body, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)").Cast<Match>()
                .Select(m => m.Groups[1].Value).Where(t => t.Contains(nameContains)).ToList();
        }

        /// <summary>The text of the page's message box(es), with their kind (alert-info, alert-danger)</summary>
        public string MessageBox()
        {
            // Each box gives "kind: text", e.g. "alert-info: Saved"; boxes are joined with a
            // space, and a page without any gives an empty string, so Contains checks kind and
            // text together.
            return String.Join(" ", Regex.Matches(Body, "<div[^>]*class=\"MessageBox alert (alert-[a-z]+)[^\"]*\"[^>]*>(.*?)</div>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => m.Groups[1].Value + ": " + HttpUtility.HtmlDecode(m.Groups[2].Value.Trim())));
        }
    }

    /// <summary>
    /// Drives the administration pages through the site, as a user does: starts the program with the start script on
    /// its own port (the tests' database), logs in as the administrator, and uses each page. What a test changes, it
    /// puts back.
    /// </summary>
    [TestFixture]
    public class AdministrationPagesSiteTests
    {
        /// <summary>
        /// Taken from the environment when set, so a run can move the site to free ports; Run
        /// passes both ports on to the start and stop scripts.
        /// </summary>
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        private static readonly string FASTCGI_PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_FASTCGI_PORT") ?? "9193";
        /// <summary>
        /// Prefix ASP.NET gives the names of controls in the main content placeholder; control ids
        /// are appended to it to get the posted field names, e.g. CONTENT + "btnSave".
        /// </summary>
        private const string CONTENT = "ctl00$cplMainContent$";

        /// <summary>
        /// Worktree the scripts run in; it stays null until the one-time setup sets it, which the
        /// teardown checks.
        /// </summary>
        private string root;
        /// <summary>
        /// One client shared by every test of the fixture, so all of them reuse the log-in session.
        /// </summary>
        private AdministrationSiteClient site;

        /// <summary>
        /// Runs a script with bash in the worktree and fails the test if it exits non-zero, with
        /// its output in the message. The ports and the database name reach the script through its
        /// environment, so the site works on the same database as these tests.
        /// </summary>
        internal static void Run(string root, string script, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("bash", script + " " + arguments);
            startInfo.WorkingDirectory = root;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.EnvironmentVariables["ELSALIX_PORT"] = PORT;
            startInfo.EnvironmentVariables["ELSALIX_FASTCGI_PORT"] = FASTCGI_PORT;
            // Only the database name is passed on, taken from the connection string the tests
            // themselves use.
            startInfo.EnvironmentVariables["ELSALIX_DATABASE"] = new Npgsql.NpgsqlConnectionStringBuilder(Common.Configuration.GetConnectionStringSetting()).Database;
            using (Process process = Process.Start(startInfo))
            {
                // Standard output is read to its end, then standard error, and only then is the
                // exit awaited.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.AreEqual(0, process.ExitCode, script + ": " + output);
            }
        }

        [OneTimeSetUp]
        public void StartTheSiteAndLogIn()
        {
            //The worktree: tests/bin/ is where the tests run
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            // The start script must succeed before any request; if it fails, the whole fixture
            // fails here.
            Run(this.root, "./start.sh", "");

            this.site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            // The log-in page is fetched first so that the post carries its view state and
            // validation fields.
            this.site.Get("/Login.aspx");
            // The log-in button's name and value are added by hand, because Fields skips submit
            // inputs and the server needs them to know which button was clicked.
            this.site.PostBack(new Dictionary<string, string>
            {
                { CONTENT + "LoginUser$UserName", "administrator" },
                { CONTENT + "LoginUser$Password", "PleaseChange" },
                { CONTENT + "LoginUser$LoginButton", "Log In" }
            });
            // A failed log-in leaves the client on the log-in page, so the address is the check.
            StringAssert.DoesNotContain("Login.aspx", this.site.Url, "The log-in failed");
        }

        [OneTimeTearDown]
        public void StopTheSite()
        {
            if (this.root != null)
            {
                // Runs once after every test of the fixture, passing --web-only to the stop
                // script.
                Run(this.root, "./stop.sh", "--web-only");
            }
        }

        /// <summary>Opens a page, which must answer 200 and not send back to the log-in page</summary>
        private string Open(string url)
        {
            this.site.Get(url);
            // A redirect to the log-in page is followed and answers 200, so the address is checked
            // as well as the status.
            Assert.AreEqual(200, this.site.Status, url + ": " + this.site.Body);
            StringAssert.DoesNotContain("Login.aspx", this.site.Url);
            return this.site.Body;
        }

        private void PostBack(IDictionary<string, string> values, string eventTarget = "")
        {
            // Only the status is checked here; each test then checks the message box or the body
            // itself.
            this.site.PostBack(values, eventTarget);
            Assert.AreEqual(200, this.site.Status, this.site.Body);
        }

        /// <summary>The names and values of the text boxes of the page whose name ends with a suffix</summary>
        private List<KeyValuePair<string, string>> TextBoxes(string suffix)
        {
            // Every input counts, whatever its type, and a box without a value attribute gives a
            // null value. Results follow page order, so index i is row i of a grid.
            return Regex.Matches(this.site.Body, "<input[^>]*>").Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(AdministrationSiteClient.Attribute(m.Value, "name"), AdministrationSiteClient.Attribute(m.Value, "value")))
                .Where(p => p.Key != null && p.Key.EndsWith(suffix)).ToList();
        }

        private List<string> TransitionIds()
        {
            // Every occurrence in page order, duplicates kept; tests use an id's position here as
            // the index of its row's delete button, so links and buttons must appear once per row
            // in the same order.
            return Regex.Matches(this.site.Body, "workflowTransitionId=(\\d+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Test]
        public void TestingSettings_SavesTheSettingsAndReadsThemBack()
        {
            Open("/Administration/TestingSettings.aspx");
            // The ticked boxes are the keys present in original; that presence is what gets
            // flipped and compared below.
            Dictionary<string, string> original = AdministrationSiteClient.Fields(this.site.Body);
            string[] boxes = { "chkDisplayBuildDuringTestExecution", "chkTestCaseAutoUnassign", "chkTestSetAutoUnassign", "chkCreateDefaultTestStep", "chkEnableWorX" };

            //Flip every setting and save
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string box in boxes)
            {
                // Null unticks a ticked box, since PostBack removes its field, and "on" ticks an
                // unticked one.
                values[CONTENT + box] = original.ContainsKey(CONTENT + box) ? null : "on";
            }
            // The save button's name and value, since Fields leaves buttons out.
            values[CONTENT + "btnGeneralUpdate"] = "Save";
            PostBack(values);
            StringAssert.Contains("alert-info: " + global::Resources.Messages.TestingSettings_Success, this.site.MessageBox());

            //Read back by a new request
            Open("/Administration/TestingSettings.aspx");
            // A fresh GET shows what was stored rather than what the post-back echoed.
            Dictionary<string, string> saved = AdministrationSiteClient.Fields(this.site.Body);
            foreach (string box in boxes)
            {
                Assert.AreNotEqual(original.ContainsKey(CONTENT + box), saved.ContainsKey(CONTENT + box), box);
            }

            //Put the settings back
            foreach (string box in boxes)
            {
                // The same dictionary, save button included, now posts each box's original state.
                values[CONTENT + box] = original.ContainsKey(CONTENT + box) ? "on" : null;
            }
            // The post is built from the page just opened for reading back, so its view state is
            // current.
            PostBack(values);
            Open("/Administration/TestingSettings.aspx");
            Dictionary<string, string> restored = AdministrationSiteClient.Fields(this.site.Body);
            foreach (string box in boxes)
            {
                Assert.AreEqual(original.ContainsKey(CONTENT + box), restored.ContainsKey(CONTENT + box), box);
            }
        }

        [Test]
        public void TaskWorkflows_CopiesRenamesAndDeletesAWorkflow()
        {
            const string page = "/pt/1/Administration/TaskWorkflows.aspx";
            Open(page);
            // Names in page order; the copy is found later by where this list and the new one
            // first differ.
            List<string> before = TextBoxes("$txtName").Select(n => n.Value).ToList();
            int count = before.Count;
            Assert.Greater(count, 0);

            //Copy the first workflow: a new row (the workflows are listed by name)
            PostBack(null, this.site.PostBackTargets("btnWorkflowCopy")[0]);
            // The copy is made by an event post-back of the first row's copy button with no field
            // changed.
            StringAssert.Contains("alert-info: " + global::Resources.Messages.Admin_Workflows_Default_CopySuccess, this.site.MessageBox());
            List<KeyValuePair<string, string>> names = TextBoxes("$txtName");
            Assert.AreEqual(count + 1, names.Count);
            // Scans while the rows still match the old list: e.g. before [A, C] and after [A, B,
            // C] it stops at 1, the copy; if the copy sorts after every old name, the loop stops
            // at count, the last row.
            int copyIndex = 0;
            while (copyIndex < count && names[copyIndex].Value == before[copyIndex])
            {
                copyIndex++;
            }

            //Rename the copy
            string copyField = names[copyIndex].Key;
            // Six random hex characters keep the new name from clashing with workflows already
            // there.
            string newName = "Renamed copy " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Only the copy's name field changes; every other row posts what the page showed.
            PostBack(new Dictionary<string, string> { { copyField, newName }, { CONTENT + "btnSave", "Save" } });
            StringAssert.Contains("alert-info: " + global::Resources.Messages.Admin_Workflows_Default_SaveConfirm, this.site.MessageBox());
            Open(page);
            names = TextBoxes("$txtName");
            Assert.IsTrue(names.Any(n => n.Value == newName), "The new name is shown again");

            //Bad input: no workflow active, or an empty name
            Dictionary<string, string> noneActive = AdministrationSiteClient.Fields(this.site.Body).Keys.Where(k => k.EndsWith("$chkActiveFlag")).ToDictionary(k => k, k => (string)null);
            noneActive[CONTENT + "btnSave"] = "Save";
            PostBack(noneActive);
            StringAssert.Contains("alert-danger: " + global::Resources.Messages.Admin_Workflows_Default_OneNeedsToBeActive, this.site.MessageBox());
            Open(page);
            // The first row's name emptied; the page must refuse the save.
            PostBack(new Dictionary<string, string> { { TextBoxes("$txtName")[0].Key, "" }, { CONTENT + "btnSave", "Save" } });
            // The body holds the message HTML-encoded, so the resource text is encoded before the
            // search.
            StringAssert.Contains(HttpUtility.HtmlEncode(global::Resources.Main.Admin_System_CustomListValue_ErrorNameRequired), this.site.Body);
            Open(page);
            // Reopening shows no empty name, so the refused save stored nothing.
            Assert.IsTrue(TextBoxes("$txtName").All(n => n.Value != ""), "Nothing was saved");

            //Delete the copy
            names = TextBoxes("$txtName");
            // Row index of the renamed copy, used as the index of its delete button; both follow
            // page order.
            int index = names.FindIndex(n => n.Value == newName);
            PostBack(null, this.site.PostBackTargets("btnWorkflowDelete")[index]);
            StringAssert.Contains("alert-info: " + global::Resources.Messages.Admin_Workflows_Default_DeleteSuccess, this.site.MessageBox());
            names = TextBoxes("$txtName");
            // Back to the starting count and without the copy, so the list is as the test found
            // it.
            Assert.AreEqual(count, names.Count);
            Assert.IsFalse(names.Any(n => n.Value == newName));
        }

        /// <summary>
        /// Each case gives the page's artifact prefix, the source and destination status ids, and
        /// the destination's name as the page shows it.
        /// </summary>
        [TestCase("Task", 1, 2, "In Progress")]
        [TestCase("Risk", 1, 2, "Closed")]
        public void WorkflowDetails_AddAndDeleteATransition(string artifact, int sourceStatusId, int destinationStatusId, string destinationName)
        {
            //Bad input: a transition without a name
            Open("/pt/1/Administration/" + artifact + "WorkflowDetails.aspx?workflowId=1");
            // The first workflow of the template must load as the default one.
            StringAssert.Contains("Default Workflow", this.site.Body);
            List<string> before = TransitionIds();
            // The source comes in through a hidden field and the destination through the list,
            // both set directly in the posted fields.
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { CONTENT + "hdnSourceStep", sourceStatusId.ToString() }, { CONTENT + "ddlDestinationStep", destinationStatusId.ToString() },
                { CONTENT + "txtTransitionName", "" }, { CONTENT + "btnAdd", "Add" }
            };
            PostBack(values);
            StringAssert.Contains(HttpUtility.HtmlEncode(global::Resources.Messages.Admin_WorkflowTransition_NameRequired), this.site.Body);
            // A refused add leaves the transition ids exactly as before, order included.
            CollectionAssert.AreEqual(before, TransitionIds());

            //Add (between two statuses), then delete
            values[CONTENT + "txtTransitionName"] = "Move on";
            // The same fields as the refused post, now with a name, so the name check is the only
            // difference.
            PostBack(values);
            StringAssert.Contains("alert-info: " + global::Resources.Messages.Admin_WorkflowDetails_AddSuccess, this.site.MessageBox());
            // Single asserts that exactly one new id appeared.
            string added = TransitionIds().Except(before).Single();
            // The new link's text carries the name and id, followed by the encoded "&gt;" and the
            // destination, e.g. for id 42 "Move on (WT42)</a> &gt; In Progress".
            StringAssert.IsMatch("Move on \\(WT" + added + "\\)</a>\\s*&gt; " + destinationName, this.site.Body);
            // Deletes by position: the new id's place among the ids is its delete button's index.
            PostBack(null, this.site.PostBackTargets("btnDeleteTransition")[TransitionIds().IndexOf(added)]);
            CollectionAssert.AreEqual(before, TransitionIds());
        }

        [Test]
        public void AdministrationHome_ShowsTheMessageHandedToIt_AndLeadsToEachAdministrationPage()
        {
            //The global navigation's Administration link opens the home
            Open("/MyPage.aspx");
            // The link is matched by its exact text, taken from the navigation resource.
            Match administration = Regex.Match(this.site.Body, "<a href=\"([^\"]*)\">" + global::Resources.Main.GlobalNavigation_Administration + "</a>");
            Assert.IsTrue(administration.Success, this.site.Body);
            // Addresses in href are HTML-encoded in the page, so "&amp;" is decoded before the
            // request.
            Open(HttpUtility.HtmlDecode(administration.Groups[1].Value));
            // Every link whose path starts with /Administration, /pt or /pg, decoded and without
            // duplicates.
            List<string> links = Regex.Matches(this.site.Body, "href=\"(/(Administration|pt|pg)/[^\"]*)\"").Cast<Match>()
                .Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).Distinct().ToList();
            // The home must offer at least these pages; it may offer more.
            CollectionAssert.IsSubsetOf(new[]
            {
                "/Administration/TestingSettings.aspx", "/pt/1/Administration/TaskWorkflows.aspx", "/pt/1/Administration/ReleaseWorkflowDetails.aspx?workflowId=1",
                "/pt/1/Administration/RiskWorkflowDetails.aspx?workflowId=1", "/pt/1/Administration/DocumentWorkflowTransition.aspx?workflowId=1&workflowTransitionId=1",
                "/pg/1/Administration/MembershipAdd.aspx"
            }, links);
            // Each linked page must answer 200, keep the user logged in and show no exception
            // text.
            foreach (string link in links)
            {
                Open(link);
                StringAssert.DoesNotContain("Exception", this.site.Body, link);
            }

            //A page that has no template to work on sends the user to the (template's) home with its message
            Open("/Administration/ProjectTemplate/TaskWorkflows.aspx");
            // The redirect carries its message as an error box.
            StringAssert.Contains("alert-danger: " + global::Resources.Messages.Admin_SelectProjectTemplate, this.site.MessageBox());
            // The message page links to the same page under the template's path.
            StringAssert.Contains("/pt/1/Administration/TaskWorkflows.aspx", this.site.Body);
        }

        [TestCase("Release")]
        [TestCase("Risk")]
        public void WorkflowDetails_AnUnknownWorkflowSendsTheUserBackToTheWorkflowList(string artifact)
        {
            //(the list pages are not in the program: the redirect is what the details page answers)
            this.site.Get("/pt/1/Administration/" + artifact + "WorkflowDetails.aspx?workflowId=999999");
            // Only the final address after the followed redirect is checked; Get is used rather
            // than Open, so no status is asserted.
            StringAssert.EndsWith("/pt/1/Administration/" + artifact + "Workflows.aspx", this.site.Url);
            StringAssert.DoesNotContain("ArtifactNotExistsException", this.site.Body);
        }

        /// <summary>
        /// A source status id of 0 selects the existing transition 1 instead of adding a new one.
        /// </summary>
        [TestCase("Task", 1, 1)]
        [TestCase("Release", 1, 2)]
        [TestCase("Document", 0, 0)]
        public void WorkflowTransition_SavesTheRolesAndConditionsAndShowsThemAgain(string artifact, int sourceStatusId, int destinationStatusId)
        {
            //A transition to edit: a new one (made on the details page), or the first one of the document workflow
            string transitionId;
            string details = "/pt/1/Administration/" + artifact + "WorkflowDetails.aspx?workflowId=1";
            if (sourceStatusId > 0)
            {
                Open(details);
                List<string> before = TransitionIds();
                PostBack(new Dictionary<string, string>
                {
                    { CONTENT + "hdnSourceStep", sourceStatusId.ToString() }, { CONTENT + "ddlDestinationStep", destinationStatusId.ToString() },
                    { CONTENT + "txtTransitionName", "Test transition" }, { CONTENT + "btnAdd", "Add" }
                });
                // The one id that was not there before is the new transition.
                transitionId = TransitionIds().Except(before).Single();
            }
            else
            {
                transitionId = "1";
            }
            string page = "/pt/1/Administration/" + artifact + "WorkflowTransition.aspx?workflowId=1&workflowTransitionId=" + transitionId;
            Open(page);
            Dictionary<string, string> original = AdministrationSiteClient.Fields(this.site.Body);
            // Role boxes are found by name in the markup, ticked or not, since Fields only lists
            // ticked ones.
            List<string> roleBoxes = Regex.Matches(this.site.Body, "name=\"([^\"]*\\$chkExecuteRole)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // At least three, so the first and third can be ticked with the second left empty
            // between them.
            Assert.Greater(roleBoxes.Count, 2);
            string[] conditions = { CONTENT + "chkRequireSignature", CONTENT + "chkExecuteByCreatorYn", CONTENT + "chkExecuteByOwnerYn" };

            //Change the name, flip the conditions, tick the 1st and 3rd roles only
            Dictionary<string, string> values = new Dictionary<string, string>();
            // The spaces around the name test that the page trims it: it must come back as
            // "Renamed transition".
            values[CONTENT + "txtTransitionName"] = "  Renamed transition ";
            foreach (string condition in conditions)
            {
                values[condition] = original.ContainsKey(condition) ? null : "on";
            }
            for (int i = 0; i < roleBoxes.Count; i++)
            {
                // Exactly the 1st and 3rd roles are posted ticked; every other role box is
                // removed, which unticks it.
                values[roleBoxes[i]] = (i == 0 || i == 2) ? "on" : null;
            }
            values[CONTENT + "btnUpdate"] = "Save";
            PostBack(values);
            StringAssert.Contains("alert-info: " + global::Resources.Messages.Admin_WorkflowTransition_SettingsSaved, this.site.MessageBox());

            //Shown again
            Open(page);
            Dictionary<string, string> saved = AdministrationSiteClient.Fields(this.site.Body);
            Assert.AreEqual("Renamed transition", saved[CONTENT + "txtTransitionName"]);
            foreach (string condition in conditions)
            {
                Assert.AreNotEqual(original.ContainsKey(condition), saved.ContainsKey(condition), condition);
            }
            for (int i = 0; i < roleBoxes.Count; i++)
            {
                // Each role box must be ticked for indexes 0 and 2 only.
                Assert.AreEqual(i == 0 || i == 2, saved.ContainsKey(roleBoxes[i]), roleBoxes[i]);
            }

            //Bad input: no name
            PostBack(new Dictionary<string, string> { { CONTENT + "txtTransitionName", " " }, { CONTENT + "btnUpdate", "Save" } });
            // A name of one space is refused with an error box, as it is empty once trimmed.
            StringAssert.Contains("alert-danger: " + global::Resources.Messages.Admin_WorkflowTransition_NameRequired, this.site.MessageBox());
            Open(page);
            // The stored name is unchanged by the refused post.
            Assert.AreEqual("Renamed transition", AdministrationSiteClient.Fields(this.site.Body)[CONTENT + "txtTransitionName"]);

            //Put back what was there
            if (sourceStatusId > 0)
            {
                // A transition this test added is deleted from the details page, found by its
                // position among the ids.
                Open(details);
                PostBack(null, this.site.PostBackTargets("btnDeleteTransition")[TransitionIds().IndexOf(transitionId)]);
                CollectionAssert.DoesNotContain(TransitionIds(), transitionId);
            }
            else
            {
                // For the existing transition, the same values post back its original name and the
                // original state of each condition and role box.
                values[CONTENT + "txtTransitionName"] = original[CONTENT + "txtTransitionName"];
                foreach (string box in conditions.Concat(roleBoxes))
                {
                    values[box] = original.ContainsKey(box) ? "on" : null;
                }
                PostBack(values);
                Open(page);
                Dictionary<string, string> restored = AdministrationSiteClient.Fields(this.site.Body);
                // Compares which fields are present, leaving aside the hidden fields whose names
                // start with "__"; for the boxes, presence means ticked.
                CollectionAssert.AreEquivalent(original.Keys.Where(k => !k.StartsWith("__")), restored.Keys.Where(k => !k.StartsWith("__")));
            }
        }
    }

    /// <summary>
    /// The jobs of the administration pages (MembershipAdd: the user settings
    /// of the administration pages; LockedOutUsers: the web part connection attribute), through the managers they
    /// call, as they call them, against the test database
    /// </summary>
    [TestFixture]
    public class AdministrationPagesManagersTests
    {
        /// <summary>
        /// Program id used throughout; the tests expect it to exist in the test database.
        /// </summary>
        private const int DEFAULT_PROJECT_GROUP_ID = 1;

        /// <summary>
        /// Creates an approved user whose login is the prefix plus eight random hex characters, and
        /// returns the provider user key as an int; the test fails if creation does not succeed.
        /// </summary>
        private static int CreateUser(string prefix, out string login)
        {
            login = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            MembershipCreateStatus status;
            MembershipUser user = ((SpiraMembershipProvider)Membership.Provider).CreateUser(login, "Password123", login + "@example.com", null, null, true, null, null, out status);
            Assert.AreEqual(MembershipCreateStatus.Success, status);
            return Convert.ToInt32(user.ProviderUserKey);
        }

        [Test]
        public void MembershipAdd_AddsAUserToAProgram()
        {
            string login;
            int userId = CreateUser("member", out login);
            UserManager userManager = new UserManager();
            ProjectGroupManager groupManager = new ProjectGroupManager();
            int count;

            //The page lists the users who are not members yet, with the roles to pick
            List<User> users = userManager.GetUsers(new Hashtable(), "Profile.FirstName ASC", 0, Int32.MaxValue, 0, out count, false, false, null, DEFAULT_PROJECT_GROUP_ID);
            Assert.IsTrue(users.Any(u => u.UserId == userId));
            List<ProjectGroupRole> roles = groupManager.RetrieveRoles(true);
            Assert.IsTrue(roles.Any(r => r.ProjectGroupRoleId == (int)ProjectGroupRole.ProjectGroupRoleEnum.Executive));
            Assert.IsNotNull(groupManager.RetrieveById(DEFAULT_PROJECT_GROUP_ID, false).Name);

            //Add: the new membership appended to the existing ones, saved in one call
            List<ProjectGroupUser> memberships = groupManager.RetrieveUserMembership(DEFAULT_PROJECT_GROUP_ID);
            ProjectGroupUser membership = new ProjectGroupUser();
            // Marked as added before its fields are set, so the save inserts it.
            membership.MarkAsAdded();
            membership.ProjectGroupId = DEFAULT_PROJECT_GROUP_ID;
            membership.UserId = userId;
            membership.ProjectGroupRoleId = (int)ProjectGroupRole.ProjectGroupRoleEnum.Executive;
            memberships.Add(membership);
            groupManager.SaveUserMembership(memberships);
            Assert.IsTrue(groupManager.RetrieveUserMembership(DEFAULT_PROJECT_GROUP_ID).Any(m => m.UserId == userId && m.ProjectGroupRoleId == (int)ProjectGroupRole.ProjectGroupRoleEnum.Executive));
            users = userManager.GetUsers(new Hashtable(), "Profile.FirstName ASC", 0, Int32.MaxValue, 0, out count, false, false, null, DEFAULT_PROJECT_GROUP_ID);
            Assert.IsFalse(users.Any(u => u.UserId == userId), "A member is no longer offered");

            //Adding him again: the error the page shows its message for
            ProjectGroupUser again = new ProjectGroupUser();
            again.MarkAsAdded();
            again.ProjectGroupId = DEFAULT_PROJECT_GROUP_ID;
            again.UserId = userId;
            again.ProjectGroupRoleId = (int)ProjectGroupRole.ProjectGroupRoleEnum.GroupOwner;
            // A second membership for the same user, even with another role, is rejected with this
            // exception.
            Assert.Throws<ProjectDuplicateMembershipRecordException>(() => groupManager.SaveUserMembership(new List<ProjectGroupUser> { again }));

            //Clean up
            ProjectGroupUser saved = groupManager.RetrieveUserMembership(DEFAULT_PROJECT_GROUP_ID).Single(m => m.UserId == userId);
            // Marked as deleted, the saved row is removed by the same save method.
            saved.MarkAsDeleted();
            groupManager.SaveUserMembership(new List<ProjectGroupUser> { saved });
            Assert.IsFalse(groupManager.RetrieveUserMembership(DEFAULT_PROJECT_GROUP_ID).Any(m => m.UserId == userId));
        }

        [Test]
        public void TemplateInsert_GivesTheNewTemplateItsOwnRiskStatuses()
        {
            TemplateManager templateManager = new TemplateManager();
            RiskManager riskManager = new RiskManager();
            // Returns the new template's id; the finally block deletes the template whether or not
            // the checks pass.
            int projectTemplateId = templateManager.Insert("Risks " + Guid.NewGuid().ToString("N").Substring(0, 8), null, true);
            try
            {
                List<RiskStatus> defaults = riskManager.RiskStatus_Retrieve(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID, true);
                List<RiskStatus> own = riskManager.RiskStatus_Retrieve(projectTemplateId, true);
                Assert.GreaterOrEqual(own.Count, 2);
                // The same status names in the same order as the default template's statuses.
                CollectionAssert.AreEqual(defaults.Select(s => s.Name), own.Select(s => s.Name));
                // Yet none of the default template's ids: the new template has rows of its own.
                CollectionAssert.IsEmpty(own.Select(s => s.RiskStatusId).Intersect(defaults.Select(s => s.RiskStatusId)));
            }
            finally
            {
                templateManager.Delete(ProjectManager.SYSTEM_ADMINISTRATOR_USER_ID, projectTemplateId);
            }
        }

        [Test]
        public void LockedOutUsers_ListsALockedOutUserUntilHeIsUnlocked()
        {
            string login;
            int userId = CreateUser("locked", out login);
            SpiraMembershipProvider provider = (SpiraMembershipProvider)Membership.Provider;

            //Five wrong passwords lock the account
            for (int i = 0; i < provider.MaxInvalidPasswordAttempts; i++)
            {
                Assert.IsFalse(provider.ValidateUser(login, "wrong password"));
            }
            // Once the limit is reached the right password is refused too, because the account is
            // locked.
            Assert.IsFalse(provider.ValidateUser(login, "Password123"), "Locked out");

            //The web part's query: approved, active, locked users, newest lock-out first
            Hashtable filter = new Hashtable();
            filter.Add("IsApproved", true);
            filter.Add("IsLocked", true);
            filter.Add("IsActive", true);
            int totalCount;
            // First page of 5, newest lock-out first: the user just locked out must be the first
            // row.
            List<User> users = new UserManager().GetUsers(filter, "LastLockoutDate DESC", 0, 5, 0, out totalCount, true, true, null, null);
            Assert.AreEqual(userId, users[0].UserId);
            Assert.IsTrue(users.All(u => u.IsLocked));

            //Unlocked: he logs in, and is no longer listed
            Assert.IsTrue(provider.UnlockUser(login));
            Assert.IsTrue(provider.ValidateUser(login, "Password123"));
            // All matching users this time, so the user's absence cannot be a matter of paging.
            users = new UserManager().GetUsers(filter, "LastLockoutDate DESC", 0, Int32.MaxValue, 0, out totalCount, true, true, null, null);
            Assert.IsFalse(users.Any(u => u.UserId == userId));
        }
    }
}
