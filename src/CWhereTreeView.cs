/*
 * Shows a where-condition model (CWhereTree) in a WinForms TreeView and keeps the two in step.
 * Each display node's Tag holds its model node. Every edit changes the model first through
 * CWhereTreeNode or CTreeNode methods, then patches the display nodes in place instead of
 * rebuilding them. The sibling-list arithmetic assumes items and and/or join nodes alternate
 * (item, join, item), which is why indexes step by two and an item is always added or removed
 * together with a join.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using static EasiReports.CSql;

namespace EasiReports {
	internal class CWhereTreeView : System.Windows.Forms.TreeView {
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Null until SetWhereTree is called; DisplayTree and InsertRootChild dereference it, so
		/// SetWhereTree must come first.
		/// </summary>
		CWhereTree m_whereTree = null;

		public CWhereTreeView() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.Name = "TreeViewWhere";
			this.Size = new System.Drawing.Size(152, 152);
		}

		public void SetWhereTree( CWhereTree whereTree ) {
			m_whereTree = whereTree;
			DisplayTree();
		}

		public void DisplayTree() {
			// BeginUpdate/EndUpdate suppress repainting while the list is cleared and refilled, so
			// the control redraws once.
			this.BeginUpdate();
			Nodes.Clear();

			// The root model node itself gets no display node; its children become the top-level
			// nodes.
			DisplayBranch( m_whereTree.root.child, this.Nodes );
			this.ExpandAll();
			this.EndUpdate();
		}

		/// <summary>
		/// Walks a first-child/next-sibling model list: each node gets a display node tagged with
		/// it, its children are built recursively underneath, then the loop moves to the next
		/// sibling; a null node adds nothing.
		/// </summary>
		private void DisplayBranch( CTreeNode node, TreeNodeCollection treenodes ) {
			while( node != null ) {
				TreeNode treeViewNode = new TreeNode( node.data.ToString() );
				treeViewNode.Tag = node;
				treenodes.Add( treeViewNode );

				DisplayBranch( node.child, treeViewNode.Nodes );

				node = node.next;
			}
		}

		public void OnEdit( CReport report ) {
			TreeNode node = SelectedNode;
			if( node == null )
				return;

			// Display nodes whose Tag is not a CWhereTreeNode are ignored.
			CWhereTreeNode whereTreeNode = node.Tag as CWhereTreeNode;
			if( whereTreeNode == null )
				return;

			object o = whereTreeNode.data;

			if( o is CWhereClause ) {
				// I don't think you can edit this
			} else if( o is CWhereAndOr ) {
				CWhereAndOr whereAndOr = o as CWhereAndOr;

				// A join flips between and and or; any other value is left as it is, but the text
				// is still refreshed.
				switch( whereAndOr.eAndOr ) {
				case EAndOr.@and:
					whereAndOr.eAndOr = EAndOr.@or;
					break;
				case EAndOr.@or:
					whereAndOr.eAndOr = EAndOr.@and;
					break;
				}

				node.Text = whereAndOr.ToString();
			} else if( o is CWhereItem ) {
				CWhereItem whereItem = o as CWhereItem;
				using( CDlgWhere dlg = new CDlgWhere( report, whereItem ) ) {
					// Cancelling leaves the node text untouched; only OK refreshes it from
					// whereItem.
					if( dlg.ShowDialog( this ) != DialogResult.OK )
						return;
				}
				node.Text = whereItem.ToString();
			}
		}

		private TreeNodeCollection GetTreeViewNodeCollection( TreeNode treeViewNode ) {
			// Top-level nodes have no Parent, so their siblings are the TreeView's own Nodes.
			if( treeViewNode.Parent != null )
				return treeViewNode.Parent.Nodes;
			return treeViewNode.TreeView.Nodes;
		}

		/// <summary>
		/// Inserts a new join and item after the selected node, in the model and then in the view,
		/// and returns the new item's node.
		/// </summary>
		private TreeNode InsertNext( TreeNode treeViewNode, CWhereItem whereItem ) {
			TreeNode newNode = null;

			CWhereTreeNode selectedWhereTreeNode = treeViewNode.Tag as CWhereTreeNode;
			if( selectedWhereTreeNode == null )
				return null;

			if( selectedWhereTreeNode.data is CWhereAndOr ) {
				CWhereTreeNode newWhereAndOrNode = null;
				CWhereTreeNode newWhereItemNode = null;
				// The model is updated first, and its two new nodes are then mirrored in the view.
				selectedWhereTreeNode.InsertNext( whereItem, out newWhereAndOrNode, out newWhereItemNode );

				// A selected join makes the new pair follow the item before it. Example: [A, and,
				// B] with the join at 1 selected gives PrevNode A at 0, so the new join goes to 1
				// and the item to 2: [A, join', item', and, B].
				treeViewNode = treeViewNode.PrevNode;
				TreeNodeCollection treeViewNodeCollection = GetTreeViewNodeCollection( treeViewNode );
				int k = treeViewNode.Index;

				TreeNode andOrNode = new TreeNode( newWhereAndOrNode.ToString() );
				andOrNode.Tag = newWhereAndOrNode;
				k++;
				treeViewNodeCollection.Insert( k, andOrNode );

				newNode = new TreeNode( newWhereItemNode.ToString() );
				newNode.Tag = newWhereItemNode;
				k++;
				treeViewNodeCollection.Insert( k, newNode );
			} else {
				CWhereTreeNode newWhereAndOrNode = null;
				CWhereTreeNode newWhereItemNode = null;
				selectedWhereTreeNode.InsertNext( whereItem, out newWhereAndOrNode, out newWhereItemNode );

				TreeNodeCollection treeViewNodeCollection = GetTreeViewNodeCollection( treeViewNode );
				// Selecting B at 2 in [A, and, B] puts the new join at 3 and the item at 4,
				// keeping the alternation.
				int k = treeViewNode.Index;

				TreeNode andOrNode = new TreeNode( newWhereAndOrNode.ToString() );
				andOrNode.Tag = newWhereAndOrNode;
				k++;
				treeViewNodeCollection.Insert( k, andOrNode );

				newNode = new TreeNode( newWhereItemNode.ToString() );
				newNode.Tag = newWhereItemNode;
				k++;
				treeViewNodeCollection.Insert( k, newNode );
			}

			return newNode;
		}

		private TreeNode InsertRootChild( CWhereItem whereItem ) {
			TreeNode newNode = null;
			CTreeNode root = m_whereTree.root;

			CWhereTreeNode whereTreeNodeAndOr = null;
			CWhereTreeNode whereTreeNodeItem = null;
			CWhereTreeNode.InsertRootChild( root, whereItem, out whereTreeNodeAndOr, out whereTreeNodeItem );

			//
			// Insert into tree view
			//
			TreeNodeCollection treeViewNodeCollection = this.Nodes;

			newNode = new TreeNode( whereItem.ToString() );
			newNode.Tag = whereTreeNodeItem;
			treeViewNodeCollection.Insert( 0, newNode );

			// A join is only added when other top-level nodes exist: [A] becomes [new, join, A],
			// while an empty view just gets the item.
			if( treeViewNodeCollection.Count > 1 ) {
				TreeNode andOrNode = new TreeNode( whereTreeNodeAndOr.ToString() );
				andOrNode.Tag = whereTreeNodeAndOr;
				treeViewNodeCollection.Insert( 1, andOrNode );
			}
			return newNode;
		}

		/// <summary>
		/// Changes only the view and tags the nodes with the CWhereItem and a fresh CWhereAndOr
		/// themselves. The item goes first in treeViewNode's sibling collection, followed by a join
		/// when siblings exist.
		/// </summary>
		private void InsertChild( TreeNode treeViewNode, CWhereItem whereItem ) {
			TreeNodeCollection treeViewNodeCollection = GetTreeViewNodeCollection( treeViewNode );
			TreeNode newNode = new TreeNode( whereItem.ToString() );
			newNode.Tag = whereItem;
			treeViewNodeCollection.Insert( 0, newNode );
			if( treeViewNodeCollection.Count > 1 ) {
				CWhereAndOr whereAndOr = new CWhereAndOr();
				TreeNode andOrNode = new TreeNode( whereAndOr.ToString() );
				andOrNode.Tag = whereAndOr;
				treeViewNodeCollection.Insert( 1, andOrNode );
			}
		}

		private TreeNode Add( TreeNode treeViewNode, CWhereItem whereItem ) {
			TreeNodeCollection treeViewNodeCollection = GetTreeViewNodeCollection( treeViewNode );
			// Appends after the last node of the sibling list by delegating to InsertNext, so the
			// model changes too.
			return InsertNext( treeViewNodeCollection[ treeViewNodeCollection.Count - 1 ], whereItem );
		}

		private TreeNode AddRootChild( CWhereItem whereItem ) {
			// An empty view needs InsertRootChild, since InsertNext needs an existing node to
			// follow.
			if( Nodes.Count == 0 ) {
				return InsertRootChild( whereItem );
			} else {
				return Add( Nodes[ 0 ], whereItem );
			}
		}

		private void AddChild( TreeNode treeViewNode, CWhereItem whereItem ) {
			if( treeViewNode.Nodes.Count == 0 ) {
				InsertChild( treeViewNode, whereItem );
			} else {
				Add( treeViewNode.Nodes[ 0 ], whereItem );
			}
		}

		public void AddNew( CWhereItem whereItem ) {
			TreeNode node = SelectedNode;
			TreeNode newNode = null;

			// With no selection the item is appended at top level; otherwise it follows the
			// selected node.
			if( node == null ) {
				newNode = AddRootChild( whereItem );
			} else {
				newNode = InsertNext( node, whereItem );
			}
			// Selecting the result clears the selection if InsertNext returned null.
			SelectedNode = newNode;
		}

		public void Delete() {
			TreeNode node = SelectedNode;
			if( node == null )
				return;

			CWhereTreeNode whereTreeNode = node.Tag as CWhereTreeNode;
			if( whereTreeNode == null )
				return;

			object o = whereTreeNode.data;

			// A join leaves only together with an item next to it.
			if( o is CWhereAndOr )
				return; // Cannot delete this for sure

			// The model subtree goes first, then the display node, which also drops the adjacent
			// join.
			whereTreeNode.RecursiveDelete();

			RecursiveDeleteTreeViewNode( node );
		}

		/// <summary>
		/// Removes a node with the join that separates it from a sibling and picks a sibling item
		/// to select: the first item takes the join after it, any other item the join before it.
		/// Example: in [A, and, B, or, C], deleting C (i=4) removes 4 then 3 and selects B;
		/// deleting A (i=0) removes index 0 twice, leaving [B, or, C], and selects B.
		/// </summary>
		private void RecursiveDeleteTreeViewNode( TreeNode treeViewNode ) {
			TreeNode parentTreeViewNode = treeViewNode.Parent;
			TreeNodeCollection treeViewNodeCollection = GetTreeViewNodeCollection( treeViewNode );

			int i = treeViewNode.Index;
			int iAndOr = -1;
			TreeNode nextNode = null;

			if( ( treeViewNodeCollection.Count > 1 ) ) {
				if( i == 0 ) {
					iAndOr = 0;
					nextNode = treeViewNodeCollection[ 2 ];
				} else {
					iAndOr = i - 1;
					if( i == treeViewNodeCollection.Count - 1 ) {
						nextNode = treeViewNodeCollection[ i - 2 ];
					} else {
						nextNode = treeViewNodeCollection[ i + 2 ];
					}
				}
			}
			treeViewNodeCollection.RemoveAt( i );

			// Removing i first means iAndOr, always below i, still points at the right join.
			if( iAndOr >= 0 )
				treeViewNodeCollection.RemoveAt( iAndOr );

			if( nextNode != null )
				SelectedNode = nextNode;

			// A clause left with no children is removed the same way, repeating up the tree.
			if( parentTreeViewNode != null && parentTreeViewNode.Nodes.Count == 0 )
				RecursiveDeleteTreeViewNode( parentTreeViewNode );
		}

		private void RecursiveCopyExpandedState( TreeNode fromTreeViewNode, TreeNode toTreeViewNode ) {
			// The Parent node(s) are not expanded when copied, so if copied node is expanded, expand here
			if( fromTreeViewNode.IsExpanded )
				toTreeViewNode.Expand();
			else
				toTreeViewNode.Collapse();

			// Children are paired by index, so toTreeViewNode needs at least as many children as
			// fromTreeViewNode, which holds for a clone.
			for( int i = 0; i < fromTreeViewNode.Nodes.Count; i++ )
				RecursiveCopyExpandedState( fromTreeViewNode.Nodes[ i ], toTreeViewNode.Nodes[ i ] );
		}

		public void MoveToPrevious() {
			TreeNode node = SelectedNode;
			if( node == null )
				return;

			CWhereTreeNode whereTreeNodeItem = node.Tag as CWhereTreeNode;
			if( whereTreeNodeItem == null )
				return;

			object o = whereTreeNodeItem.data;

			if( whereTreeNodeItem.isFirst && whereTreeNodeItem.isTop ) {
				// Can't move up
				return;
			}

			if( o is CWhereAndOr ) {
				// Can't move this thing for sure. Don't think you'll see this here.
				return;
			}

			CWhereTreeNode newWhereAndOrNode = null;
			CWhereTreeNode newWhereItemNode = null;
			// The model move returns new model nodes. The display node is cloned to keep its
			// subtree and texts, retagged, placed, and the old node is then deleted along with its
			// join.
			whereTreeNodeItem.MoveToPrevious( out newWhereAndOrNode, out newWhereItemNode );

			TreeNode newItemNode = node.Clone() as TreeNode;
			newItemNode.Tag = newWhereItemNode;

			TreeNode newAndOrNode = new TreeNode( newWhereAndOrNode.ToString() );
			newAndOrNode.Tag = newWhereAndOrNode;

			if( node.PrevNode == null ) {
				// Item has moved to top of the branch
				if( node.Parent.PrevNode == null ) {
					// The old brach is the root branch
					TreeNodeCollection t = GetTreeViewNodeCollection( node.Parent );
					// Inserting the join and then the item at 0 gives [item, join, clause, ...].
					t.Insert( 0, newAndOrNode );
					t.Insert( 0, newItemNode );
				} else {
					TreeNodeCollection tn = GetTreeViewNodeCollection( node.Parent );
					int i = node.Parent.Index;
					// With the parent clause at i, the item and join land before it: [X, and,
					// clause] becomes [X, join', item, and, clause].
					tn.Insert( i - 1, newItemNode );
					tn.Insert( i - 1, newAndOrNode );
				}
			} else if( ( node.PrevNode.PrevNode.Tag as CWhereTreeNode ).data is CWhereClause ) {
				// New node is put into a new child node
				TreeNodeCollection tn = node.PrevNode.PrevNode.Nodes;
				// The item two above is a clause, so the moved item goes to the end of that
				// clause's children.
				tn.Add( newAndOrNode );
				tn.Add( newItemNode );
			} else {
				// Just move to previous item
				TreeNodeCollection tn = GetTreeViewNodeCollection( node );
				int i = node.Index;
				// Example: B at 2 in [A, and, B]. Inserting the join and then the item at 0 gives
				// [B', join', A, and, B]; deleting the old B at 4 also drops the join at 3,
				// leaving [B', join', A].
				tn.Insert( i - 2, newAndOrNode );
				tn.Insert( i - 2, newItemNode );
			}

			// Must run before RecursiveDeleteTreeViewNode, while the old node can still be read.
			RecursiveCopyExpandedState( node, newItemNode );

			RecursiveDeleteTreeViewNode( node );

			// Select new item
			SelectedNode = newItemNode;
		}

		public void MoveToNext() {
			TreeNode node = SelectedNode;
			if( node == null )
				return;

			CWhereTreeNode whereTreeNodeItem = node.Tag as CWhereTreeNode;
			if( whereTreeNodeItem == null )
				return;

			object o = whereTreeNodeItem.data;

			if( whereTreeNodeItem.isLast && whereTreeNodeItem.isTop ) {
				// Can't move down
				return;
			}

			if( o is CWhereAndOr ) {
				// Can't move this thing for sure. Don't think you'll see this here.
				return;
			}

			CWhereTreeNode newWhereAndOrNode = null;
			CWhereTreeNode newWhereItemNode = null;
			whereTreeNodeItem.MoveToNext( out newWhereAndOrNode, out newWhereItemNode );

			TreeNode newItemNode = node.Clone() as TreeNode;
			newItemNode.Tag = newWhereItemNode;

			TreeNode newAndOrNode = new TreeNode( newWhereAndOrNode.ToString() );
			newAndOrNode.Tag = newWhereAndOrNode;

			if( node.NextNode != null ) {
				if( ( node.NextNode.NextNode.Tag as CWhereTreeNode ).data is CWhereClause ) {
					// New node is put into a new child node
					TreeNodeCollection tn = node.NextNode.NextNode.Nodes;
					// Inserting the join and then the item at 0 puts the item first in that
					// clause: [item, join, ...].
					tn.Insert( 0, newAndOrNode );
					tn.Insert( 0, newItemNode );
				} else {
					// Just move to next item
					TreeNodeCollection tn = GetTreeViewNodeCollection( node );
					int i = node.Index;
					// Example: A at 0 in [A, and, B]. Inserting at 3 gives [A, and, B, join', A'];
					// deleting A also drops the join now at 0, leaving [B, join', A'].
					tn.Insert( i + 3, newItemNode );
					tn.Insert( i + 3, newAndOrNode );
				}
			} else {
				// Item has moved past bottom of the branch
				TreeNodeCollection tn = GetTreeViewNodeCollection( node.Parent );
				int i = node.Parent.Index;
				// The pair lands right after the parent clause: [..., clause, join', item].
				tn.Insert( i + 1, newItemNode );
				tn.Insert( i + 1, newAndOrNode );
			}

			RecursiveCopyExpandedState( node, newItemNode );

			RecursiveDeleteTreeViewNode( node );

			// Select new item
			SelectedNode = newItemNode;
		}

		public void MoveToParent() {
			TreeNode node = SelectedNode;
			if( node == null )
				return;

			CWhereTreeNode whereTreeNodeItem = node.Tag as CWhereTreeNode;
			if( whereTreeNodeItem == null )
				return;

			object o = whereTreeNodeItem.data;

			if( whereTreeNodeItem.isTop ) {
				// Can't move left
				return;
			}

			if( o is CWhereAndOr ) {
				// Can't move this thing for sure. Don't think you'll see this here.
				return;
			}

			CWhereTreeNode newWhereAndOrNode = null;
			CWhereTreeNode newWhereItemNode = null;
			whereTreeNodeItem.MoveToParent( out newWhereAndOrNode, out newWhereItemNode );

			TreeNode newItemNode = node.Clone() as TreeNode;
			newItemNode.Tag = newWhereItemNode;

			TreeNode newAndOrNode = new TreeNode( newWhereAndOrNode.ToString() );
			newAndOrNode.Tag = newWhereAndOrNode;

			// The pair lands right after the parent clause, as in MoveToNext's end-of-branch case.
			int i = node.Parent.Index;
			TreeNodeCollection tn = GetTreeViewNodeCollection( node.Parent );
			tn.Insert( i + 1, newItemNode );
			tn.Insert( i + 1, newAndOrNode );

			RecursiveCopyExpandedState( node, newItemNode );

			RecursiveDeleteTreeViewNode( node );

			// Select new item
			SelectedNode = newItemNode;
		}

		public void MoveToChild() {
			TreeNode node = SelectedNode;
			if( node == null )
				return;

			CWhereTreeNode whereTreeNodeItem = node.Tag as CWhereTreeNode;
			if( whereTreeNodeItem == null )
				return;

			object o = whereTreeNodeItem.data;

			if( o is CWhereAndOr ) {
				// Can't move this thing for sure. Don't think you'll see this here.
				return;
			}

			CTreeNode newWhereClauseNode = null;
			CWhereClause whereClause = new CWhereClause();
			// Wraps the item in a new CWhereClause at its old place. The item is cut from the
			// model, the clause goes in as the parent's first child or after the previous node,
			// and the item becomes the clause's child.
			if( whereTreeNodeItem.isFirst ) {
				CTreeNode parent = whereTreeNodeItem.parent;
				whereTreeNodeItem.Cut();
				newWhereClauseNode = parent.InsertChild( whereClause );
			} else {
				CTreeNode previous = whereTreeNodeItem.previous;
				whereTreeNodeItem.Cut();
				newWhereClauseNode = previous.InsertNext( whereClause );
			}
			newWhereClauseNode.InsertChild( whereTreeNodeItem );

			// The view puts a clause node at the same index holding a clone that keeps the
			// original Tag. It removes the original with Remove instead of
			// RecursiveDeleteTreeViewNode, so the neighbouring joins stay.
			TreeNodeCollection t = GetTreeViewNodeCollection( node );
			int i = node.Index;
			TreeNode newNodeClause = new TreeNode( newWhereClauseNode.ToString() );
			newNodeClause.Tag = newWhereClauseNode;
			t.Insert( i, newNodeClause );
			TreeNode newItemNode = node.Clone() as TreeNode;
			newNodeClause.Nodes.Insert( 0, newItemNode );
			node.Remove();

			// Select new item
			SelectedNode = newNodeClause.Nodes[ 0 ];
		}
	}
}
