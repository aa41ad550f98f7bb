// FLServerCnfgLib, which FLServerCnfg2 uses, is not in the suite; written from its
// callers (Controller): the IIS virtual directories of this server's web interface.
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace FLServerCnfgLib
{
    public class WebInfo
    {
        public String VirtualDirectoryName { get; set; }
        public String Path { get; set; }
    }

    /// <summary>
    /// Virtual directories under the default web site's root, through the IIS metabase.
    /// </summary>
    public class WebSiteManager
    {
        /// <summary>
        /// Every method binds a fresh entry at the root of site 1 and disposes it, so no binding is
        /// held between calls.
        /// </summary>
        private const String IISRoot = "IIS://localhost/W3SVC/1/Root";
        private const String VirtualDirClass = "IIsWebVirtualDir";

        /// <summary>
        /// WebSites is a snapshot that only RefreshList replaces. It is empty until the first
        /// refresh and does not follow later creates or deletes.
        /// </summary>
        public List<WebInfo> WebSites { get; private set; } = new List<WebInfo>();

        public void RefreshList()
        {
            // The list is built apart and assigned at the end, so a failure while enumerating
            // leaves the previous WebSites unchanged.
            List<WebInfo> list = new List<WebInfo>();
            using (DirectoryEntry root = new DirectoryEntry(IISRoot))
            {
                // Children of any other schema class under the root are skipped.
                foreach (DirectoryEntry dir in root.Children)
                    if (dir.SchemaClassName == VirtualDirClass)
                        list.Add(new WebInfo { VirtualDirectoryName = dir.Name, Path = Convert.ToString(dir.Properties["Path"].Value) });
            }
            WebSites = list;
        }

        public void CreateVirtualDirectory(String virtualDirectoryName, String path)
        {
            using (DirectoryEntry root = new DirectoryEntry(IISRoot))
            {
                // Add only stages the child; nothing exists in the metabase until CommitChanges.
                DirectoryEntry dir = root.Children.Add(virtualDirectoryName, VirtualDirClass);
                dir.Properties["Path"].Value = path;
                // The new directory is committed with its Path first, then the root, so the parent
                // records the new child.
                dir.CommitChanges();
                root.CommitChanges();
            }
        }

        public void DeleteVirtualDirectory(String virtualDirectoryName)
        {
            using (DirectoryEntry root = new DirectoryEntry(IISRoot))
            {
                // Find matches both the name and the virtual-directory class, so a child of
                // another class with the same name is not removed.
                root.Children.Remove(root.Children.Find(virtualDirectoryName, VirtualDirClass));
                root.CommitChanges();
            }
        }

        public void ReadWebInfo(String virtualDirectoryName, out WebInfo webInfo)
        {
            using (DirectoryEntry root = new DirectoryEntry(IISRoot))
            {
                DirectoryEntry dir = root.Children.Find(virtualDirectoryName, VirtualDirClass);
                webInfo = new WebInfo { VirtualDirectoryName = virtualDirectoryName, Path = Convert.ToString(dir.Properties["Path"].Value) };
            }
        }

        /// <summary>
        /// The name only identifies the directory and is never changed; Path is the only property
        /// written.
        /// </summary>
        public void WriteWebInfo(WebInfo webInfo)
        {
            using (DirectoryEntry root = new DirectoryEntry(IISRoot))
            {
                DirectoryEntry dir = root.Children.Find(webInfo.VirtualDirectoryName, VirtualDirClass);
                dir.Properties["Path"].Value = webInfo.Path;
                dir.CommitChanges();
            }
        }

        /// <summary>
        /// Drops the entry from the list only; the virtual directory itself stays.
        /// </summary>
        public void DeleteWebInfo(String virtualDirectoryName)
        {
            // The == comparison is ordinal and case-sensitive. RemoveAll drops every entry with
            // that name.
            WebSites.RemoveAll(w => w.VirtualDirectoryName == virtualDirectoryName);
        }
    }
}
