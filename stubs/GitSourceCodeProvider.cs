// Stand-in for the version-control provider (the outside plug-in that the source code pages read a repository
// through), which these machines lack. It reads a local git repository, named by its path, through the git
// command: the branches, the tree of a branch, the content of files, and the revisions with their author, date,
// message and changed files. Only what SourceCodeManager needs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Branonor.ElsaLix.Stubs.SourceCode
{
    /// <summary>A branch of the repository</summary>
    public class GitBranch
    {
        /// <summary>The name (main, feature/x)</summary>
        public string Name { get; set; }
        /// <summary>Is it the branch the repository's HEAD points at</summary>
        public bool IsDefault { get; set; }
    }

    /// <summary>An entry of the tree of a branch (a file or a folder)</summary>
    public class GitTreeEntry
    {
        /// <summary>The path from the root of the repository (folders separated by /)</summary>
        public string Path { get; set; }
        /// <summary>Is it a folder</summary>
        public bool IsFolder { get; set; }
        /// <summary>The size of a file in bytes (0 for a folder)</summary>
        public long Size { get; set; }

        /// <summary>The name (the last part of the path)</summary>
        public string Name
        {
            get { return Path.Substring(Path.LastIndexOf('/') + 1); }
        }

        /// <summary>The path of the folder holding the entry ("" for the root)</summary>
        public string ParentPath
        {
            get { return Path.Contains("/") ? Path.Substring(0, Path.LastIndexOf('/')) : ""; }
        }
    }

    /// <summary>A file changed by a revision</summary>
    public class GitChange
    {
        /// <summary>The path of the file</summary>
        public string Path { get; set; }
        /// <summary>What happened to it: Added, Modified, Deleted, Renamed, Copied, ...</summary>
        public string Action { get; set; }
    }

    /// <summary>A revision (commit)</summary>
    public class GitCommit
    {
        /// <summary>The full hash</summary>
        public string Hash { get; set; }
        /// <summary>The author's name</summary>
        public string AuthorName { get; set; }
        /// <summary>The author's e-mail address</summary>
        public string AuthorEmail { get; set; }
        /// <summary>When it was authored (UTC)</summary>
        public DateTime Date { get; set; }
        /// <summary>The first line of the message</summary>
        public string Subject { get; set; }
        /// <summary>The whole message</summary>
        public string Message { get; set; }
        /// <summary>The files it changed</summary>
        public List<GitChange> Changes { get; set; }

        public GitCommit()
        {
            Changes = new List<GitChange>();
        }
    }

    /// <summary>An error reported by git</summary>
    public class GitException : Exception
    {
        public GitException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A local git repository, read through the git command
    /// </summary>
    public class GitRepository
    {
        private const char FIELD = '\u001f';
        private const char RECORD = '\u001e';
        private const string LOG_FORMAT = "--format=%x1e%H%x1f%an%x1f%ae%x1f%at%x1f%s%x1f%B%x1f";

        /// <summary>
        /// Opens a repository
        /// </summary>
        /// <param name="path">The folder of the repository (its working tree, or a bare repository)</param>
        public GitRepository(string path)
        {
            if (String.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
            {
                throw new GitException("The repository folder '" + path + "' does not exist");
            }
            Path = path;
        }

        /// <summary>The folder of the repository</summary>
        public string Path { get; private set; }

        /// <summary>The branches, the default one first</summary>
        public List<GitBranch> Branches()
        {
            string head = RunText("symbolic-ref", "--quiet", "--short", "HEAD").Trim();
            List<GitBranch> branches = RunText("for-each-ref", "--format=%(refname:short)", "refs/heads")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => new GitBranch { Name = name.Trim(), IsDefault = name.Trim() == head })
                .ToList();
            return branches.OrderByDescending(b => b.IsDefault).ThenBy(b => b.Name, StringComparer.Ordinal).ToList();
        }

        /// <summary>The files and folders of a branch (or revision), each folder before what it holds</summary>
        public List<GitTreeEntry> Tree(string branch)
        {
            List<GitTreeEntry> entries = new List<GitTreeEntry>();
            //<mode> SP <type> SP <object> SP <size> TAB <path>, NUL-terminated
            foreach (string line in RunText("ls-tree", "-r", "-t", "-l", "-z", Revision(branch)).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int tab = line.IndexOf('\t');
                if (tab < 0)
                {
                    continue;
                }
                string[] fields = line.Substring(0, tab).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                GitTreeEntry entry = new GitTreeEntry();
                entry.Path = line.Substring(tab + 1);
                entry.IsFolder = fields[1] == "tree";
                long size;
                entry.Size = (!entry.IsFolder && Int64.TryParse(fields[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out size)) ? size : 0;
                if (fields[1] == "blob" || entry.IsFolder)
                {
                    entries.Add(entry);
                }
            }
            return entries;
        }

        /// <summary>The content of a file as of a branch or revision</summary>
        public byte[] ReadFile(string revision, string path)
        {
            return Run(new[] { "cat-file", "blob", Revision(revision) + ":" + path }, true);
        }

        /// <summary>
        /// The revisions of a branch (or the ones of it that changed a path), newest first, with their changed files
        /// </summary>
        /// <param name="branch">The branch or revision to start from</param>
        /// <param name="path">Only the revisions that changed this file or folder (null for all)</param>
        public List<GitCommit> Log(string branch, string path = null)
        {
            List<string> arguments = new List<string> { "log", LOG_FORMAT, "--name-status", "--no-renames", Revision(branch) };
            if (!String.IsNullOrEmpty(path))
            {
                arguments.Add("--");
                arguments.Add(path);
            }
            return ParseLog(RunText(arguments.ToArray()));
        }

        /// <summary>A revision (by full or abbreviated hash, or any name git knows), null if there is none</summary>
        public GitCommit Commit(string revision)
        {
            string hash = RunText("rev-parse", "--quiet", "--verify", Revision(revision) + "^{commit}").Trim();
            if (hash.Length == 0)
            {
                return null;
            }
            return ParseLog(RunText("show", LOG_FORMAT, "--name-status", "--no-renames", hash)).FirstOrDefault();
        }

        /// <summary>Is a revision an ancestor of (or the same as) a branch</summary>
        public bool IsOnBranch(string revision, string branch)
        {
            return RunExitCode("merge-base", "--is-ancestor", Revision(revision), Revision(branch)) == 0;
        }

        private static List<GitCommit> ParseLog(string output)
        {
            List<GitCommit> commits = new List<GitCommit>();
            foreach (string record in output.Split(new[] { RECORD }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fields = record.Split(FIELD);
                if (fields.Length < 7)
                {
                    continue;
                }
                GitCommit commit = new GitCommit();
                commit.Hash = fields[0].Trim();
                commit.AuthorName = fields[1];
                commit.AuthorEmail = fields[2];
                commit.Date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Int64.Parse(fields[3], CultureInfo.InvariantCulture));
                commit.Subject = fields[4];
                commit.Message = fields[5].TrimEnd();
                foreach (string line in fields[6].Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length >= 2 && parts[0].Length > 0)
                    {
                        commit.Changes.Add(new GitChange { Action = ActionName(parts[0][0]), Path = parts[parts.Length - 1] });
                    }
                }
                commits.Add(commit);
            }
            return commits;
        }

        private static string ActionName(char status)
        {
            switch (status)
            {
                case 'A': return "Added";
                case 'M': return "Modified";
                case 'D': return "Deleted";
                case 'R': return "Renamed";
                case 'C': return "Copied";
                case 'T': return "TypeChanged";
                default: return "Modified";
            }
        }

        /// <summary>A branch or revision name as an argument (one that could be read as an option is refused)</summary>
        private static string Revision(string revision)
        {
            if (String.IsNullOrWhiteSpace(revision) || revision.StartsWith("-", StringComparison.Ordinal))
            {
                throw new GitException("'" + revision + "' is not a branch or revision");
            }
            return revision;
        }

        private string RunText(params string[] arguments)
        {
            return Encoding.UTF8.GetString(Run(arguments, false));
        }

        private int RunExitCode(params string[] arguments)
        {
            int exitCode;
            Run(arguments, false, out exitCode);
            return exitCode;
        }

        private byte[] Run(string[] arguments, bool failOnError)
        {
            int exitCode;
            byte[] output = Run(arguments, failOnError, out exitCode);
            return output;
        }

        /// <summary>Runs git in the repository and returns what it writes</summary>
        private byte[] Run(string[] arguments, bool failOnError, out int exitCode)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("git");
            startInfo.Arguments = "-C " + Quote(Path) + " -c core.quotepath=off " + String.Join(" ", arguments.Select(Quote));
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.CreateNoWindow = true;
            using (Process process = Process.Start(startInfo))
            {
                //Errors are read on another thread so that neither stream fills up and blocks git
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                using (MemoryStream output = new MemoryStream())
                {
                    process.StandardOutput.BaseStream.CopyTo(output);
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                    if (exitCode != 0 && failOnError)
                    {
                        throw new GitException("git " + arguments[0] + " failed: " + error.Result.Trim());
                    }
                    return output.ToArray();
                }
            }
        }

        /// <summary>Quotes an argument for the command line (as the runtime splits it again)</summary>
        private static string Quote(string argument)
        {
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in argument)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    quoted.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    quoted.Append('\\', backslashes);
                }
                backslashes = 0;
                quoted.Append(c);
            }
            quoted.Append('\\', backslashes * 2);
            return quoted.Append('"').ToString();
        }
    }
}
