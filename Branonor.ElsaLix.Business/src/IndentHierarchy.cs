using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The hierarchy of the requirements and of the releases of a project, kept in their INDENT_LEVEL: three letters
    /// a level ("AAA", "AAB", ... at the top, "AAAAAA" the first child of "AAA"), so that the rows in INDENT_LEVEL
    /// order are the tree in display order. A change loads the project's tree in a transaction (serialized per
    /// table and project), moves the items (a parent's children always move with it), renumbers the levels and writes
    /// back the levels and IS_SUMMARY (an item with a child that is not deleted) that changed.
    /// </summary>
    internal sealed class IndentHierarchy : IDisposable
    {
        /// <summary>The letters of one level</summary>
        public const int SEGMENT_LENGTH = 3;

        /// <summary>An item of the tree</summary>
        public sealed class Node
        {
            public int Id;
            public string IndentLevel;
            public bool IsDeleted;
            public bool IsSummary;
            public Node Parent;
            public List<Node> Children = new List<Node>();
            public string NewIndentLevel;
        }

        private readonly string table;
        private readonly string keyColumn;
        private readonly NpgsqlConnection connection;
        private readonly NpgsqlTransaction transaction;
        private readonly Node root = new Node { Id = 0, IndentLevel = "", NewIndentLevel = "" };
        private readonly Dictionary<int, Node> nodes = new Dictionary<int, Node>();

        /// <summary>Loads the tree of a project (locked until Save or Dispose)</summary>
        public IndentHierarchy(string table, string keyColumn, int projectId)
        {
            this.table = table;
            this.keyColumn = keyColumn;
            connection = ManagerBase.OpenConnection();
            transaction = connection.BeginTransaction();

            using (NpgsqlCommand command = new NpgsqlCommand("SELECT pg_advisory_xact_lock(hashtext(@Table), @ProjectId)", connection, transaction))
            {
                command.Parameters.AddWithValue("Table", table);
                command.Parameters.AddWithValue("ProjectId", projectId);
                command.ExecuteNonQuery();
            }

            List<Node> rows = new List<Node>();
            using (NpgsqlCommand command = new NpgsqlCommand("SELECT " + keyColumn + ", INDENT_LEVEL, IS_DELETED, IS_SUMMARY FROM " + table +
                " WHERE PROJECT_ID = @ProjectId ORDER BY INDENT_LEVEL, " + keyColumn, connection, transaction))
            {
                command.Parameters.AddWithValue("ProjectId", projectId);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(new Node { Id = reader.GetInt32(0), IndentLevel = reader.GetString(1), IsDeleted = reader.GetBoolean(2), IsSummary = reader.GetBoolean(3) });
                    }
                }
            }

            //The parent of an item is the nearest item before it whose level starts its own
            Stack<Node> path = new Stack<Node>();
            path.Push(root);
            foreach (Node node in rows)
            {
                while (path.Count > 1 && !(node.IndentLevel.StartsWith(path.Peek().IndentLevel, StringComparison.Ordinal) && node.IndentLevel.Length > path.Peek().IndentLevel.Length))
                {
                    path.Pop();
                }
                node.Parent = path.Peek();
                node.Parent.Children.Add(node);
                nodes[node.Id] = node;
                path.Push(node);
            }
        }

        /// <summary>The top of the tree (its children are the top-level items)</summary>
        public Node Root
        {
            get { return root; }
        }

        /// <summary>The level of a new item at the end of the top level</summary>
        public string NextTopLevel
        {
            get { return Segment(root.Children.Count + 1); }
        }

        /// <summary>Adds to the tree an item just inserted at the end of the top level (NextTopLevel)</summary>
        public Node AddNew(int id, string indentLevel)
        {
            Node node = new Node { Id = id, IndentLevel = indentLevel };
            Attach(node, root, root.Children.Count);
            nodes[id] = node;
            return node;
        }

        /// <summary>An item of the tree</summary>
        /// <exception cref="ArtifactNotExistsException">The item is not in the project</exception>
        public Node Find(int id)
        {
            Node node;
            if (!nodes.TryGetValue(id, out node))
            {
                throw new ArtifactNotExistsException("Item " + id + " does not exist in " + table + " of the project");
            }
            return node;
        }

        /// <summary>The item whose level this is (null if none); the root for an empty level</summary>
        public Node FindByIndentLevel(string indentLevel)
        {
            if (String.IsNullOrEmpty(indentLevel))
            {
                return root;
            }
            return nodes.Values.FirstOrDefault(n => n.IndentLevel == indentLevel);
        }

        /// <summary>Is an item the node itself or one of its descendants</summary>
        public static bool IsInSubtree(Node node, Node candidate)
        {
            for (Node current = candidate; current != null; current = current.Parent)
            {
                if (current == node)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Takes an item (with its children) out of its parent</summary>
        private static void Detach(Node node)
        {
            node.Parent.Children.Remove(node);
            node.Parent = null;
        }

        /// <summary>Puts an item (with its children) under a parent at a position</summary>
        private static void Attach(Node node, Node parent, int index)
        {
            node.Parent = parent;
            parent.Children.Insert(Math.Max(0, Math.Min(index, parent.Children.Count)), node);
        }

        /// <summary>Moves an item before another one (as its sibling), or to the end of the top level (null)</summary>
        public void MoveBefore(Node node, Node destination)
        {
            if (destination != null && IsInSubtree(node, destination))
            {
                //An item cannot go inside itself
                throw new InvalidOperationException("An item cannot be moved under itself");
            }
            Detach(node);
            if (destination == null)
            {
                Attach(node, root, root.Children.Count);
            }
            else
            {
                Attach(node, destination.Parent, destination.Parent.Children.IndexOf(destination));
            }
        }

        /// <summary>Makes an item the last child of another</summary>
        public void MoveUnder(Node node, Node parent)
        {
            if (IsInSubtree(node, parent))
            {
                throw new InvalidOperationException("An item cannot be moved under itself");
            }
            Detach(node);
            Attach(node, parent, parent.Children.Count);
        }

        /// <summary>
        /// Puts an item at a level: under the item of the level's parent part, before the sibling that has the level
        /// now (at the end of the siblings if none); at the end of the top level if the parent is not there
        /// </summary>
        public void MoveToIndentLevel(Node node, string indentLevel)
        {
            Node parent = FindByIndentLevel(indentLevel.Length > SEGMENT_LENGTH ? indentLevel.Substring(0, indentLevel.Length - SEGMENT_LENGTH) : "");
            if (parent == null || IsInSubtree(node, parent))
            {
                MoveBefore(node, null);
                return;
            }
            Detach(node);
            int index = parent.Children.Count(c => String.CompareOrdinal(c.IndentLevel, indentLevel) < 0);
            Attach(node, parent, index);
        }

        /// <summary>
        /// Indents an item: it becomes the last child of the sibling above it (that is not deleted). Returns false
        /// when there is none (the first item of a level cannot be indented).
        /// </summary>
        public bool Indent(Node node)
        {
            List<Node> siblings = node.Parent.Children;
            Node previous = siblings.Take(siblings.IndexOf(node)).LastOrDefault(s => !s.IsDeleted);
            if (previous == null)
            {
                return false;
            }
            MoveUnder(node, previous);
            return true;
        }

        /// <summary>
        /// Outdents an item: it becomes the sibling just after its parent. Returns false for a top-level item.
        /// </summary>
        public bool Outdent(Node node)
        {
            Node parent = node.Parent;
            if (parent == root)
            {
                return false;
            }
            Detach(node);
            Attach(node, parent.Parent, parent.Parent.Children.IndexOf(parent) + 1);
            return true;
        }

        /// <summary>An item and all its descendants</summary>
        public static IEnumerable<Node> Subtree(Node node)
        {
            yield return node;
            foreach (Node child in node.Children)
            {
                foreach (Node descendant in Subtree(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The letters of the n-th (from 1) item of a level: AAA, AAB, ..., AAZ, ABA, ...</summary>
        public static string Segment(int position)
        {
            int value = position - 1;
            char[] letters = new char[SEGMENT_LENGTH];
            for (int i = SEGMENT_LENGTH - 1; i >= 0; i--)
            {
                letters[i] = (char)('A' + (value % 26));
                value /= 26;
            }
            return new string(letters);
        }

        /// <summary>Runs a statement in the transaction of the tree</summary>
        public int Execute(string sql, object parameters)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                foreach (System.Reflection.PropertyInfo property in parameters.GetType().GetProperties())
                {
                    command.Parameters.AddWithValue(property.Name, property.GetValue(parameters, null) ?? DBNull.Value);
                }
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>Renumbers the tree and writes the levels and summary flags that changed, then commits</summary>
        public void Save()
        {
            Renumber(root);
            foreach (Node node in nodes.Values)
            {
                bool isSummary = node.Children.Any(c => !c.IsDeleted);
                if (node.NewIndentLevel != node.IndentLevel || isSummary != node.IsSummary)
                {
                    Execute("UPDATE " + table + " SET INDENT_LEVEL = @IndentLevel, IS_SUMMARY = @IsSummary WHERE " + keyColumn + " = @Id",
                        new { IndentLevel = node.NewIndentLevel, IsSummary = isSummary, Id = node.Id });
                    node.IndentLevel = node.NewIndentLevel;
                    node.IsSummary = isSummary;
                }
            }
            transaction.Commit();
        }

        private static void Renumber(Node parent)
        {
            for (int i = 0; i < parent.Children.Count; i++)
            {
                Node child = parent.Children[i];
                child.NewIndentLevel = parent.NewIndentLevel + Segment(i + 1);
                Renumber(child);
            }
        }

        public void Dispose()
        {
            transaction.Dispose();
            connection.Dispose();
        }
    }
}
