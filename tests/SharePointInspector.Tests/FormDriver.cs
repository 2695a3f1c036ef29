using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SharePointInspector.Tests
{
    /// <summary>
    /// Drives the program's forms as a user does: opens a farm file, expands tree nodes and waits
    /// for bwExpand, answers the message boxes that the program shows.
    /// </summary>
    internal static class FormDriver
    {
        public static readonly string SampleFarm = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "farm.xml");

        /// <summary>The captions of the message boxes answered so far.</summary>
        public static readonly List<string> Captions = new List<string>();

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>Shows the main window and clicks File > Open Local on the farm file.</summary>
        public static FSharePointInspector OpenFarm(string farmFile)
        {
            Environment.SetEnvironmentVariable("SHAREPOINT_FARM", farmFile);
            FSharePointInspector form = new FSharePointInspector();
            form.Show();
            Get<ToolStripMenuItem>(form, "openLocalToolStripMenuItem").PerformClick();
            return form;
        }

        public static TreeNode Child(TreeNode parent, string text)
        {
            return parent.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        public static string[] Texts(TreeNode parent)
        {
            return parent.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Expands the node and pumps messages until bwExpand has completed, answering each
        /// message box with the next of the answers.
        /// </summary>
        public static TreeNode Expand(FSharePointInspector form, TreeNode node, params DialogResult[] answers)
        {
            BackgroundWorker bw = Get<BackgroundWorker>(form, "bwExpand");
            bool completed = false;
            RunWorkerCompletedEventHandler done = (s, e) => completed = true;
            bw.RunWorkerCompleted += done;
            Queue<DialogResult> pending = new Queue<DialogResult>(answers);
            HashSet<Form> answered = new HashSet<Form>();
            node.Expand();
            DateTime limit = DateTime.Now.AddSeconds(30);
            while (!completed && DateTime.Now < limit)
            {
                Application.DoEvents();
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && !answered.Contains(f));
                if (box != null)
                {
                    DialogResult answer = pending.Dequeue();
                    answered.Add(box);
                    Captions.Add(box.Text);
                    box.Invoke(new MethodInvoker(() => box.DialogResult = answer));
                }
                Thread.Sleep(10);
            }
            bw.RunWorkerCompleted -= done;
            Xunit.Assert.True(completed, "bwExpand did not complete");
            return node;
        }

        /// <summary>Clicks the button, answering with OK each message box that the click shows.</summary>
        public static void Click(Button button)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && f.DialogResult == DialogResult.None);
                    if (box != null)
                    {
                        Captions.Add(box.Text);
                        box.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                button.PerformClick();
            }
        }

        /// <summary>
        /// Selects the node, opens the navigation window from the tree's context menu, runs the
        /// body on the window once it is loaded, then closes it.
        /// </summary>
        public static void OpenNavigation(FSharePointInspector form, TreeNode node, Action<FNavigation> body)
        {
            Get<TreeView>(form, "treeView1").SelectedNode = node;
            ExceptionDispatchInfo failure = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    FNavigation navigation = Application.OpenForms.OfType<FNavigation>().FirstOrDefault(f => f.Visible);
                    if (navigation != null)
                    {
                        timer.Stop();
                        try { body(navigation); }
                        catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
                        navigation.Close();
                    }
                };
                timer.Start();
                Get<ToolStripMenuItem>(form, "manageNavigationNodesToolStripMenuItem").PerformClick();
            }
            if (failure != null)
            {
                failure.Throw();
            }
        }
    }
}
