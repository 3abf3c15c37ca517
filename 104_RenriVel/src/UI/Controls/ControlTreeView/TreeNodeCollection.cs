using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Represents a collection of TreeNode objects
	/// </summary>
	[Editor(typeof(TreeNodeCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class TreeNodeCollection : IList, ICollection, IEnumerable, IList<TreeNode>, ICollection<TreeNode>, IEnumerable<TreeNode>
	{
		private TreeNode owner;
		private List<TreeNode> innerList = new List<TreeNode>();
		/// <summary>
		/// Caches the last index found by key so that looking up the same name again costs one
		/// compare.
		/// </summary>
		private int lastAccessedIndex = 0;

		/// <summary>
		/// Gets the number of nodes in the collection
		/// </summary>
		[Browsable(false)]
		public int Count
		{
			get { return innerList.Count; }
		}

		/// <summary>
		/// Gets whether the collection is read only
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// TreeNodeCollection constructor
		/// </summary>
		/// <param name="owner">Owner TreeNode</param>
		internal TreeNodeCollection(TreeNode owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Add new node to the collection
		/// </summary>
		/// <param name="text">Node text</param>
		/// <returns>New node object</returns>
		public virtual TreeNode Add(string text)
		{
			TreeNode node = new TreeNode(text);
			Add(node);
			return node;
		}

		/// <summary>
		/// Add new node to the collection
		/// </summary>
		/// <param name="node">Node to add</param>
		public void Add(TreeNode node)
		{
			AddInternal(node);
		}

		/// <summary>
		/// Add a new node to the collection with the specified key and text
		/// </summary>
		/// <param name="key">Name of the node</param>
		/// <param name="text">Text of the node</param>
		/// <returns>New node object</returns>
		public TreeNode Add(string key, string text)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			Add(node);
			return node;
		}

		public TreeNode Add(string key, string text, int imageIndex)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			node.ImageIndex = imageIndex;
			Add(node);
			return node;
		}

		public TreeNode Add(string key, string text, string imageKey)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			node.ImageKey = imageKey;
			Add(node);
			return node;
		}

		public TreeNode Add(string key, string text, int imageIndex, int selectedImageIndex)
		{
			TreeNode node = new TreeNode(text, imageIndex, selectedImageIndex);
			node.Name = key;
			Add(node);
			return node;
		}

		public TreeNode Add(string key, string text, string imageKey, string selectedImageKey)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			node.ImageKey = imageKey;
			node.SelectedImageKey = selectedImageKey;
			Add(node);
			return node;
		}

		private void AddInternal(TreeNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			// The parent is set before sorting so the new node can already reach the tree through
			// its parent.
			ControlTreeView tree = owner.TreeView;
			node.parent = owner;
			if (tree != null && tree.Sorted)
			{
				AddSorted(node, tree.NodeSorter);
			}
			else
			{
				innerList.Add(node);
			}

			owner.ReportPropertyChanged("ChildNodesCount");
		}

		private void AddSorted(TreeNode node, IComparer<TreeNode> nodeSorter)
		{
			int index = 0;
			string text = node.Text;
			if (innerList.Count > 0)
			{
				if (nodeSorter == null)
				{
					CompareInfo cmp = Application.CurrentCulture.CompareInfo;
					// Fast path: if the text sorts at or after the last item, append to the end
					// without searching.
					if (cmp.Compare(innerList[innerList.Count - 1].Text, text) <= 0)
					{
						index = innerList.Count;
					}
					else
					{
						// Upper-bound binary search: nodes with equal text keep their insertion
						// order, and the new one goes after them. For example, inserting "b" into
						// [a, b, c] gives index 2.
						int l = 0;
						int r = innerList.Count;
						while (l < r)
						{
							int m = (l + r) / 2;
							if (cmp.Compare(innerList[m].Text, text) <= 0)
							{
								l = m + 1;
							}
							else
							{
								r = m;
							}
						}
						
						index = l;
					}
				}
				else
				{
					int l = 0;
					int r = innerList.Count;
					while (l < r)
					{
						int m = (l + r) / 2;
						if (nodeSorter.Compare(innerList[m], node) <= 0)
						{
							l = m + 1;
						}
						else
						{
							r = m;
						}
					}
					
					index = l;
				}
			}

			// The subtree is sorted too, since it may have been built while detached and unsorted.
			if (node.HasChildren)
			{
				node.SortChildren();
			}

			innerList.Insert(index, node);
		}

		/// <summary>
		/// Add a TreeNode array to the collection
		/// </summary>
		/// <param name="nodes">TreeNode array</param>
		public void AddRange(TreeNode[] nodes)
		{
			if (nodes == null)
			{
				throw new ArgumentNullException("nodes");
			}

			if (nodes.Length != 0)
			{
				ControlTreeView tree = owner.TreeView;
				if (tree != null)
				{
					tree.BeginUpdate();
				}

				foreach(TreeNode node in nodes)
				{
					AddInternal(node);
				}

				if (tree != null)
				{
					tree.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Insert a new node to the collection at the specified position
		/// </summary>
		/// <param name="index">Position to insert</param>
		/// <param name="text">Node text</param>
		/// <returns>New node object</returns>
		public TreeNode Insert(int index, string text)
		{
			TreeNode node = new TreeNode(text);
			Insert(index, node);
			return node;
		}

		/// <summary>
		/// Insert the given node to the collection at the specified position
		/// </summary>
		/// <param name="index">Node index</param>
		/// <param name="node">Node to insert</param>
		public void Insert(int index, TreeNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			ControlTreeView tree = owner.TreeView;
			// When the tree is sorted, the index is ignored and the node goes to its sorted place.
			if (tree != null && tree.Sorted)
			{
				AddSorted(node, tree.NodeSorter);
			}
			else
			{
				// An out-of-range index is clamped to the ends rather than rejected.
				if (index < 0)
				{
					index = 0;
				}
				if (index > innerList.Count)
				{
					index = innerList.Count;
				}

				node.parent = owner;
				innerList.Insert(index, node);
				owner.ReportPropertyChanged("ChildNodesCount");
			}
		}

		/// <summary>
		/// Insert the given node to the collection at the specified position
		/// </summary>
		/// <param name="index">Node index</param>
		/// <param name="key">Name of the node</param>
		/// <param name="text">Node text</param>
		/// <returns>New node object</returns>
		public virtual TreeNode Insert(int index, string key, string text)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			Insert(index, node);
			return node;
		}

		public virtual TreeNode Insert(int index, string key, string text, int imageIndex)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			node.ImageIndex = imageIndex;
			Insert(index, node);
			return node;
		}

		public virtual TreeNode Insert(int index, string key, string text, string imageKey)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			node.ImageKey = imageKey;
			Insert(index, node);
			return node;
		}

		public virtual TreeNode Insert(int index, string key, string text, int imageIndex, int selectedImageIndex)
		{
			TreeNode node = new TreeNode(text, imageIndex, selectedImageIndex);
			node.Name = key;
			Insert(index, node);
			return node;
		}

		public virtual TreeNode Insert(int index, string key, string text, string imageKey, string selectedImageKey)
		{
			TreeNode node = new TreeNode(text);
			node.Name = key;
			node.ImageKey = imageKey;
			node.SelectedImageKey = selectedImageKey;
			Insert(index, node);
			return node;
		}

		/// <summary>
		/// Get the index of the given node in the collection
		/// </summary>
		/// <param name="node">Node to search</param>
		/// <returns>Node index if found, -1 otherwise</returns>
		public int IndexOf(TreeNode node)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == node)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Remove the given node from the collection
		/// </summary>
		/// <param name="node">Node to remove</param>
		/// <returns>True if the node was removed</returns>
		public bool Remove(TreeNode node)
		{
			bool result = innerList.Remove(node);
			// The change is reported even when the node was not found.
			owner.ReportPropertyChanged("ChildNodesCount");
			return result;
		}

		/// <summary>
		/// Remove a node at the given index from the collection
		/// </summary>
		/// <param name="index">Index of the node in the collection</param>
		public void RemoveAt(int index)
		{
			innerList.RemoveAt(index);
			owner.ReportPropertyChanged("ChildNodesCount");
		}

		/// <summary>
		/// Remove all nodes from the collection
		/// </summary>
		public void Clear()
		{
			ControlTreeView tree = owner.TreeView;
			if (tree != null)
			{
				tree.BeginUpdate();
			}

			innerList.Clear();
			owner.ReportPropertyChanged("ChildNodesCount");

			if (tree != null)
			{
				tree.EndUpdate();
			}
		}

		public bool Contains(TreeNode node)
		{
			return IndexOf(node) != -1;
		}

		public void CopyTo(TreeNode[] array, int arrayIndex)
		{
			if (innerList.Count > 0)
			{
				Array.Copy(innerList.ToArray(), 0, array, arrayIndex, innerList.Count);
			}
		}

    public IEnumerator<TreeNode> GetEnumerator()
    {
      foreach(TreeNode node in innerList)
      {
        yield return node;
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
		
		/// <summary>
		/// Gets TreeNode at the given position in the collection
		/// </summary>
		public TreeNode this[int index]
		{
			get
			{
				if (index < 0 || index >= innerList.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}

				return innerList[index];
			}
			set
			{
				if (index < 0 || index >= innerList.Count)
				{
					throw new ArgumentOutOfRangeException("index", "InvalidArgument");
				}
				// Replacing a node reports "ChildNode", not "ChildNodesCount", so it never
				// triggers the auto-collapse.
				value.parent = owner;
				innerList[index] = value;
				owner.ReportPropertyChanged("ChildNode");
			}
		}
		
		/// <summary>
		/// Gets TreeNode with the given name
		/// </summary>
		public TreeNode this[string key]
    {
      get
      {
				if (!string.IsNullOrEmpty(key))
				{
					//ensure that the cache has been checked
					int index = IndexOfKey(key);
					if (IsValidIndex(index)) 
					{
						return this[index];
					}
        }

				return null;
			}
		}

		private bool IsValidIndex(int index)
		{
			return (index >= 0) && (index < Count);
		}

		/// <summary>
		/// Remove TreeNode with the given name
		/// </summary>
		/// <param name="key">TreeNode name</param>
		public void RemoveByKey(string key) 
		{
			int index = IndexOfKey(key);
			if (IsValidIndex(index)) 
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Get the index of the node by its name in the collection
		/// </summary>
		/// <param name="key">Node name</param>
		/// <returns>Node index if found, -1 otherwise</returns>
		public virtual int IndexOfKey(string key) 
		{
      // Step 0 - Arg validation
			if (!string.IsNullOrEmpty(key)) 
			{
				// step 1 - check the last cached item
				if (IsValidIndex(lastAccessedIndex) && SafeCompareStrings(this[lastAccessedIndex].Name, key, /* ignoreCase = */ true)) 
				{
					return lastAccessedIndex;
        }

        // step 2 - search for the item
				for (int i = 0; i < this.Count; i ++) 
				{
					if (SafeCompareStrings(this[i].Name, key, /* ignoreCase = */ true)) 
					{
						lastAccessedIndex = i;
						return i;
					} 
				}

        // step 3 - we didn't find it.  Invalidate the last accessed index and report the lookup failed.
				lastAccessedIndex = -1;
			}

			return -1;
		}

		/// <summary>
		/// Check the presence of the node with the given name
		/// </summary>
		/// <param name="key">Node name to search</param>
		/// <returns>True if the collection contains node with the specified name</returns>
		public virtual bool ContainsKey(string key) 
		{
			return IsValidIndex(IndexOfKey(key));
		}

		private static bool SafeCompareStrings(string string1, string string2, bool ignoreCase) 
		{
			if (string1 == null || string2 == null) 
			{
				return false;
      }

      // Strings of different length are treated as different before any culture compare runs.
      if (string1.Length != string2.Length) 
			{
				return false;
      }

			return string.Compare(string1, string2, ignoreCase, CultureInfo.InvariantCulture) == 0;
		}

		int IList.Add(object value)
		{
			AddInternal(value as TreeNode);
			// If the tree is sorted, the node may not be last, so the returned index can be wrong.
			return innerList.Count - 1;
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			return Contains(value as TreeNode);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf(value as TreeNode);
		}

		void IList.Insert(int index, object value) 
		{
			Insert(index, value as TreeNode);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		void IList.Remove(object value) 
		{
			Remove(value as TreeNode);
		}

		void IList.RemoveAt(int index) 
		{
			RemoveAt(index);
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = value as TreeNode; }
		}

		void ICollection.CopyTo(Array array, int index) 
		{
			CopyTo(array as TreeNode[], index);
		}

		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}
	}
}
