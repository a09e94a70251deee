using System;
using System.Windows.Forms;
using System.Runtime.Serialization;


namespace EasiReports
{
	#region class CRealTreeNode : CTreeNode
	/// <summary>
	/// 木ノードクラス
	/// </summary>
	/// <remarks>
	/// 双方向リンクの木構造の基本クラス
	/// </remarks>
	[Serializable]
	public class CRealTreeNode : CTreeNode, ISerializable
	{
		#region インスタンス変数
		/// <summary>
		/// 親ノード
		/// </summary>
		protected CRealTreeNode m_parent = null;

		/// <summary>
		/// 前の兄弟ノード
		/// </summary>
		protected CRealTreeNode m_previous = null;

		/// <summary>
		/// 次の兄弟ノード
		/// </summary>
		protected CRealTreeNode m_next = null;

		/// <summary>
		/// 子ノード
		/// </summary>
		protected CRealTreeNode m_child = null;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="o">データ</param>
		public CRealTreeNode( object o ) : base( o )
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="o">データ</param>
		/// <returns></returns>
		public CRealTreeNode( CTreeNode o )
			: base( o )
		{
			//情報をコピー
			m_parent = o.parent as CRealTreeNode;
			// These links point at the source node's neighbours. Copy and CopyChildNodes overwrite
			// them right after construction.
			m_previous = o.previous as CRealTreeNode;
			m_next = o.next as CRealTreeNode;
			m_child = o.child as CRealTreeNode;
		}
		#endregion

		#region シリアライズ
		/// <summary>
		/// シリアライズする
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			//シリアライズする親クラスを呼び出す
			base.GetObjectData( info, context );

			// This runs after the base fields are added, so one SerializationInfo holds the keys
			// of both classes.
			try
			{
				//バージョン情報
				info.AddValue( "RealTreeNodeVersion", 1 );

				// Linked nodes are written as object references. The formatter follows them, so
				// saving any node pulls in the whole connected tree, and cycles are resolved by
				// reference.
				info.AddValue( "Parent", m_parent );
				info.AddValue( "Previous", m_previous );
				info.AddValue( "Next", m_next );
				info.AddValue( "Child", m_child );
			}
			catch( System.Runtime.Serialization.SerializationException serializationException )
			{
				MessageBox.Show( serializationException.ToString() );
			}			
		}

		/// <summary>
		/// デシリアライズコンストラクタ
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		internal CRealTreeNode( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			try
			{
				info.GetInt32( "RealTreeNodeVersion" );

				// The cast requires each stored link to be a CRealTreeNode or null. A root node
				// deserializes as its subclass, which still satisfies the cast.
				m_parent = (CRealTreeNode)info.GetValue( "Parent", typeof( CRealTreeNode ) );
				m_previous = (CRealTreeNode)info.GetValue( "Previous", typeof( CRealTreeNode ) );
				m_next = (CRealTreeNode)info.GetValue( "Next", typeof( CRealTreeNode ) );
				m_child = (CRealTreeNode)info.GetValue( "Child", typeof( CRealTreeNode ) );
			}
			catch( Exception e )
			{
				MessageBox.Show( e.ToString() );
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 所属する木
		/// </summary>
		public override Tree tree
		{
			get
			{
				//ROOTの、所属する木
				CRootRealTreeNode r = root as CRootRealTreeNode;
				// This returns null when the topmost ancestor is not a CRootRealTreeNode, for
				// example a node that was cut and has not been reinserted.
				if( r == null )
					return null;

				return r.tree;
			}
		}

		/// <summary>
		/// このノードが所属する木のROOTノード
		/// </summary>
		public override CTreeNode root
		{
			get
			{
				if( this == null ) return null;

				// The loop climbs parent links until it reaches a node with no parent. A detached
				// node therefore reports itself as its own root.
				CTreeNode n = this;
				while( n.parent != null )
					n = n.parent;
				return n;
			}
		}

		/// <summary>
		/// 親の親について申し訳ないが、EXCELで
		///  根
		///  根ー幹
		///  根ー幹ー枝
		///  根ー幹ー枝ー葉
		/// って感じで言ったらその幹ノード
		/// </summary>
		public override CTreeNode top
		{
			get
			{
				if( this == null ) return null;

				// The root has no trunk. Returning here also keeps n.parent.parent below from
				// being read through a null parent.
				if( isRoot ) return null;
				
				CTreeNode n = this;
				// The loop stops at the ancestor whose parent is the root. For root > A > B > C,
				// calling this on C returns A.
				while( n.parent.parent != null )
					n = n.parent;
				return n;
			}
		}

		/// <summary>
		/// 親ノード
		/// </summary>
		public override CTreeNode parent
		{
			get
			{
				if( this == null ) return null;

				return m_parent;
			}
		}

		/// <summary>
		/// 前の兄弟ノード
		/// </summary>
		public override CTreeNode previous
		{
			get
			{
				if( this == null ) return null;

				return m_previous;
			}
		}

		/// <summary>
		/// 次の兄弟ノード
		/// </summary>
		public override CTreeNode next
		{
			get
			{
				if( this == null ) return null;

				return m_next;
			}
		}

		/// <summary>
		/// 子ノード
		/// </summary>
		public override CTreeNode child
		{
			get
			{
				if( this == null ) return null;

				return m_child;
			}
		}

		/// <summary>
		/// 自分の親から見た、一番最初のノード
		/// </summary>
		public override CTreeNode first
		{
			get
			{
				if( this == null ) return null;

				CTreeNode n = this;
				// The loop walks previous links to the leftmost sibling. For the only child, it
				// returns the node itself.
				while( n.previous != null )
					n = n.previous;
				return n;
			}
		}

		/// <summary>
		/// 自分の親から見た、一番最後のノード
		/// </summary>
		public override CTreeNode last
		{
			get
			{
				if( this == null ) return null;

				CTreeNode n = this;
				// The loop walks next links to the rightmost sibling.
				while( n.next != null )
					n = n.next;
				return n;
			}
		}

		/// <summary>
		/// このノードが木の根ノードか否か
		/// </summary>
		/// <remarks>
		/// 親ノードを持っているかどうか調べる。
		/// 親がいないということは、限りなくROOTの可能性が高い。
		/// （まあ、処理上はいなくても良いのだけど）
		/// </remarks>
		public override bool isRoot
		{
			get
			{
				if( this == null ) return false;

				// Any node without a parent counts as root, including a node just returned by Cut
				// or Copy.
				return m_parent == null;
			}
		}

		/// <summary>
		/// 親ノードはあるか
		/// </summary>
		public override bool hasParent
		{
			get
			{
				if( this == null ) return false;

				return m_parent != null;
			}
		}

		/// <summary>
		/// 左の兄弟ノードはあるか
		/// </summary>
		public override bool hasPrevious
		{
			get
			{
				if( this == null ) return false;

				return m_previous != null;
			}
		}

		/// <summary>
		/// 右の兄弟ノードはあるか
		/// </summary>
		public override bool hasNext
		{
			get
			{
				if( this == null ) return false;

				return m_next != null;
			}
		}

		/// <summary>
		/// 子ノードはあるか
		/// </summary>
		public override bool hasChild
		{
			get
			{
				if( this == null ) return false;

				return m_child != null;
			}
		}

		/// <summary>
		/// このノードは、親ノードから見て、最初か
		/// </summary>
		public override bool isFirst
		{
			get
			{
				if( this == null ) return false;

				return m_previous == null;
			}
		}

		/// <summary>
		/// このノードは、親ノードから見て、最後か	
		/// </summary>
		public override bool isLast
		{
			get
			{
				if( this == null ) return false;

				return m_next == null;
			}
		}

		/// <summary>
		/// このノードが木の「幹」ノードか否か
		/// </summary>
		public override bool isTop
		{
			get
			{
				// A trunk is a node whose parent is the root, meaning its grandparent is null.
				if( this == null ) return false;

				//ROOT
				if( isRoot ) return false;

				//引数ノードが根
				return m_parent.m_parent == null;
			}
		}
		#endregion

		#region InsertNext/InsertPrevious/InsertChild/Add/Delete
		/// <summary>
		/// 兄弟ノードを指定オブジェクトで作成し、
		/// 自分の左に挿入する。
		/// </summary>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public override CTreeNode InsertPrevious( object o )
		{
			if( this == null ) return null;

			//ROOTには、兄弟ノードを追加できない。
			if( isRoot ) return null;

			//ノードを作成し挿入する。
			CRealTreeNode n = tree.CreateRealNode( o );
			// tree is reached through root, so this node must sit under a CRootRealTreeNode.
			// Otherwise tree is null and the call above throws.
			InsertPrevious( n );

			return n;
		}

		/// <summary>
		/// 兄弟ノードを指定オブジェクトで作成し、
		/// 自分の右に挿入する。
		/// </summary>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public override CTreeNode InsertNext( object o )
		{
			if( this == null ) return null;

			//ROOTには、兄弟ノードを追加できない。
			if( isRoot ) return null;

			//ノードを作成し挿入する。
			CRealTreeNode n = tree.CreateRealNode( o );
			InsertNext( n );

			return n;
		}

		/// <summary>
		/// 子供ノードを指定オブジェクトで作成し、
		/// 自分に挿入する。
		/// </summary>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public override CTreeNode InsertChild( object o )
		{
			if( this == null ) return null;

			//ノードを作成し挿入する。
			CRealTreeNode n = tree.CreateRealNode( o );
			InsertChild( n );

			return n;
		}

		/// <summary>
		/// 兄弟ノードを指定オブジェクトで作成し、
		/// 親ノードから見て、最後に挿入する。
		/// </summary>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public override CTreeNode Add( object o )
		{
			if( this == null ) return null;

			//ROOTには、兄弟ノードを追加できない。
			if( isRoot ) return null;

			// The new node is always appended after the rightmost sibling, whichever sibling this
			// method was called on.
			return last.InsertNext( o );
		}

		/// <summary>
		/// 子ノードを指定オブジェクトで作成し、
		/// 親ノードから見て、最後に挿入する。
		/// </summary>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public override CTreeNode AddChild( object o )
		{
			if( this == null ) return null;

			if( m_child != null )
			{
				// When children exist, this appends after the last one by way of the first child's
				// Add.
				return m_child.Add( o );
			}
			else
			{
				// When there are no children, the new node becomes the only child.
				return InsertChild( o );
			}
		}

		/// <summary>
		/// CTreeNode型をCRealTreeNode型に変更する。
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		protected CRealTreeNode GetRealTreeNode( CTreeNode n )
		{
			// This returns null for a null node and for node types that are not CRealTreeNode. The
			// insert methods then dereference the result without checking it.
			return n as CRealTreeNode;
		}

		/// <summary>
		/// ノードを切り取る。
		/// </summary>
		/// <returns>切り取ったノード。</returns>
		public override CTreeNode Cut()
		{
			if( this == null ) return null;

			//ROOTは切り取れません。
			if( isRoot ) return null;

			//切り取る
			Delete();

			//切り取るので、関連項目は全部切る。
			m_parent = null;
			// m_child is kept, so the whole subtree travels with the cut node. Clearing parent
			// also makes isRoot true until the node is reinserted.
			m_previous = null;
			m_next = null;

			return this;
		}

		/// <summary>
		/// ノードをコピーする。
		/// 親、兄弟は関連をもたない。子は関連を持つ。
		/// </summary>
		/// <returns>コピーしたノード。</returns>
		public override CTreeNode Copy()
		{
			if( this == null ) return null;

			//ROOTはコピーできません。
			if( isRoot ) return null;

			//ノードを作成。
			CRealTreeNode r = tree.CopyRealNode( this );

			//親、兄弟は関連を持たない。
			r.m_parent = null;
			// The copy is detached from the tree. Because it has no parent, isRoot is true for it
			// until it is inserted.
			r.m_previous = null;
			r.m_next = null;

			//子は持つ
			r.m_child = null;
			// m_child is cleared first so the copy never shares the source's first child.
			// CopyChildNodes then builds a new sibling chain.
			CopyChildNodes( r, this );

			return r;
		}

		/// <summary>
		/// 子のコピー
		/// </summary>
		/// <param name="newNode"></param>
		/// <param name="oldNode"></param>
		private void CopyChildNodes( CRealTreeNode newNode, CRealTreeNode oldNode )
		{
			CRealTreeNode prevNewChildNode = null;

			// The loop goes through the children from left to right and recurses, so the whole
			// subtree is copied depth-first.
			for( CRealTreeNode oldChildNode = oldNode.m_child; oldChildNode != null; oldChildNode = oldChildNode.m_next )
			{
				CRealTreeNode newChildNode = tree.CopyRealNode( oldChildNode );

				// Only the leftmost source child becomes the new parent's m_child, which keeps the
				// original sibling order.
				if( oldChildNode.m_previous == null )
				{
					//一番最初だったら、このノードを設定
					newNode.m_child = newChildNode;
				}
				newChildNode.m_parent = newNode;
				// prevNewChildNode is null for the first child, so the new chain starts with a
				// null previous link, as a first child needs.
				newChildNode.m_previous = prevNewChildNode;
				if( prevNewChildNode != null )
				{
					prevNewChildNode.m_next = newChildNode;
				}

				//子供が子供を持っていないか確認
				CopyChildNodes( newChildNode, oldChildNode );

				// This is updated after the recursion so the next sibling links to this copy and
				// not to a grandchild.
				prevNewChildNode = newChildNode;
			}
		}

		/// <summary>
		/// 兄弟ノードを作成せずに、ノードを挿入する。
		/// </summary>
		/// <param name="node"></param>
		public override void InsertPrevious( CTreeNode node )
		{
			if( this == null ) return ;

			//ROOTには、兄弟ノードを追加できない。
			if( isRoot ) return;

			//ノードを挿入する。
			CRealTreeNode b = GetRealTreeNode( node );
			// The inserted node takes over this node's old left neighbour. Any links it held
			// before are overwritten, so pass only a detached node.
			b.m_parent = m_parent;
			b.m_previous = m_previous;
			b.m_next = this;

			m_previous = b;
			// When no left neighbour exists, the new node becomes the first child and the parent's
			// m_child must point to it.
			if( b.m_previous != null )
			{
				b.m_previous.m_next = b;
			}
			else
			{
				b.m_parent.m_child = b;
			}
		}

		/// <summary>
		/// 兄弟ノードを作成せずに、ノードを挿入する。
		/// </summary>
		/// <param name="node"></param>
		public override void InsertNext( CTreeNode node )
		{
			if( this == null ) return ;

			//ROOTには、兄弟ノードを追加できない。
			if( isRoot ) return;

			//ノードを挿入する。
			CRealTreeNode b = GetRealTreeNode( node );
			b.m_parent = m_parent;
			// The inserted node goes between this node and its old right neighbour. The parent's
			// m_child is unchanged because this node stays to the left.
			b.m_previous = this;
			b.m_next = m_next;

			m_next = b;
			if( b.m_next != null )
			{
				// This relinks the old right neighbour back to the inserted node so the backward
				// chain stays intact.
				b.m_next.m_previous = b;
			}
		}

		/// <summary>
		/// 子ノードを作成せずに、ノードを挿入する。
		/// </summary>
		/// <param name="node"></param>
		public override void InsertChild( CTreeNode node )
		{
			if( this == null ) return ;

			//ノードを挿入する。
			CRealTreeNode c = GetRealTreeNode( node );
			// The node is inserted as the first child. AddChild is the method that appends at the
			// end.
			c.m_parent = this;
			// Any previous first child moves one place right. The new node's m_previous is not set
			// here, so it should already be null, as it is after Cut or Copy.
			c.m_next = m_child;
			m_child = c;
			if( c.m_next != null )
			{
				c.m_next.m_previous = c;
			}
		}

		/// <summary>
		/// 兄弟ノードを作成せずに、末尾にノードを追加する。
		/// </summary>
		/// <param name="node"></param>
		public override void Add( CTreeNode node )
		{
			if( this == null ) return ;

			//ROOTには、兄弟ノードを追加できない。
			if( isRoot ) return;

			// This walks to the rightmost sibling and inserts there, so the order of the existing
			// siblings is unchanged.
			last.InsertNext( node );
		}

		/// <summary>
		/// 子ノードを作成せずに、最後に子ノードを追加する。
		/// </summary>
		/// <param name="node"></param>
		public override void AddChild( CTreeNode node )
		{
			if( this == null ) return ;

			if( m_child != null )
			{
				// An existing child's Add walks to the last sibling. The node therefore becomes
				// the youngest child.
				m_child.Add( node );
			}
			else
			{
				InsertChild( node );
			}
		}

		/// <summary>
		/// ノードを削除する。
		/// </summary>
		public override void Delete()
		{
			// This unlinks the node from its siblings and parent but leaves its own links and its
			// subtree as they are. Cut then clears the upward links.
			if( this == null ) return ;

			//ROOTノードは削除できない。
			if( isRoot ) return ;

			//次の兄弟との関係
			if( m_next != null )
				m_next.m_previous = m_previous;

			//前の兄弟、または親との関係
			if( m_previous != null )
				m_previous.m_next = m_next;
			else
				m_parent.m_child = m_next;
		}
		#endregion

		#region 移動できるかチェック＆移動
		/// <summary>
		/// 親ノードに移動できるか
		/// </summary>
		public override bool canMoveToParent
		{
			get
			{
				if( this == null ) return false;

				//ROOTの親には移動できない
				if( isRoot ) return false;

				//親がROOTしかいない場合、移動できない
				if( this.isTop ) return false;

				return true;
			}
		}

		/// <summary>
		/// 親ノードに移動。地下電車みたいなもんだよ
		/// </summary>
		public override void MoveToParent()
		{
			// The node becomes the sibling just after its parent. For root > A > B > C, moving C
			// gives root > A > (B, C). A trunk node is refused because it would end up next to the
			// root.
			if( this == null ) return ;

			//ROOTの親には移動できない
			if( isRoot ) return;

			//親がROOTしかいない場合、移動できない
			if( this.isTop ) return;

			//改めて親の情報を取る	
			CRealTreeNode p = m_parent;

			//ノードは切り取る
			CTreeNode n = Cut();
			
			//親のつぎに挿入する。
			p.InsertNext( n );
		}

		/// <summary>
		/// 子のノードに移動できるか
		/// </summary>
		public override bool canMoveToChild
		{
			get
			{
				if( this == null ) return false;

				//ROOTは移動できない。
				if( isRoot ) return false;

				//親の最初（左）にいるノードは移動できない。
				if( isFirst ) return false;

				return true;
			}
		}

		/// <summary>
		/// 子のノードに移動。地下電車みたいに見えてきた。。。
		/// </summary>
		public override void MoveToChild()
		{
			// The node becomes the last child of its left sibling. For A, B under one parent,
			// moving B gives A > B. A first node has no left sibling, so it is refused.
			if( this == null ) return ;

			//ROOTは移動できない。
			if( isRoot ) return;

			//親の最初（左）にいるノードは移動できない。
			if( isFirst ) return;

			//直前のノード情報を持つ。
			CRealTreeNode n = m_previous;

			//ノードは切り取る
			CTreeNode c = Cut();

			//直前のノードの子供の最後に移動
			n.AddChild( c );
		}

		/// <summary>
		/// 左の兄弟ノードに移動できるか
		/// </summary>
		public override bool canMoveToPrevious
		{
			get
			{
				if( this == null ) return false;

				//ROOTは移動できない。
				if( isRoot ) return false;

				//親の最初にいるノードは移動できない。
				if( isFirst ) return false;

				return true;
			}
		}

		/// <summary>
		/// 左の兄弟ノードに移動
		/// </summary>
		public override void MoveToPrevious()
		{
			// This swaps the node with its left neighbour. The neighbour is captured first because
			// Cut clears the links.
			if( this == null ) return ;

			//ROOTは移動できない。
			if( isRoot ) return;

			//親の最初にいるノードは移動できない。
			if( isFirst ) return;

			//一個前のノード情報を持つ。
			CRealTreeNode n = m_previous;

			//ノードは切り取る
			CTreeNode c = Cut();

			//一個前の左へ挿入
			n.InsertPrevious( c );
		}

		/// <summary>
		/// 右の兄弟ノードに移動できるか
		/// </summary>
		public override bool canMoveToNext
		{
			get
			{
				if( this == null ) return false;

				//ROOTは移動できない。
				if( isRoot ) return false;

				//親の最後にいるノードは移動できない。
				if( isLast ) return false;

				return true;
			}
		}

		/// <summary>
		/// 右の兄弟ノードに移動
		/// </summary>
		public override void MoveToNext()
		{
			// This swaps the node with its right neighbour, inserting after the neighbour that was
			// captured before Cut.
			if( this == null ) return ;

			//ROOTは移動できない。
			if( isRoot ) return;

			//親の最後にいるノードは移動できない。
			if( isLast ) return;

			//一個後ろのノード情報を持つ。
			CRealTreeNode n = m_next;

			//ノードは切り取る
			CTreeNode c = Cut();

			//一個後ろの右に挿入
			n.InsertNext( c );
		}

		/// <summary>
		/// 親から見て一番最初の（一番左にある）兄弟ノードに移動できるか
		/// </summary>
		public override bool canMoveToFirst
		{
			get
			{
				if( this == null ) return false;

				//ROOTは移動できない。
				if( isRoot ) return false;

				return true;
			}
		}

		/// <summary>
		/// 親から見て一番最初の（一番左にある）兄弟ノードに移動。
		/// </summary>
		public override void MoveToFirst()
		{
			// first is read before Cut. After Cut this node has no siblings, so first would only
			// return the node itself.
			if( this == null ) return ;

			//ROOTは移動できない。
			if( isRoot ) return;

			//既に最初にいる場合は何もしない。
			if( isFirst ) return;

			//親の最初のノード情報を持つ。
			CTreeNode n = first;

			//ノードは切り取る
			CTreeNode c = Cut();

			//最初のノードの左に挿入
			n.InsertPrevious( c );
		}

		/// <summary>
		/// 親から見て一番最後の（一番右にある）兄弟ノードに移動できるか
		/// </summary>
		public override bool canMoveToLast
		{
			get
			{
				if( this == null ) return false;

				//ROOTは移動できない。
				if( isRoot ) return false;

				return true;
			}
		}

		/// <summary>
		/// 親から見て一番最後の（一番右にある）兄弟ノードに移動
		/// </summary>
		public override void MoveToLast()
		{
			// last is read before Cut for the same reason.
			if( this == null ) return ;

			//ROOTは移動できない。
			if( isRoot ) return;

			//既に最後にいる場合は何もしない。
			if( isLast ) return;

			//親の最後のノード情報を持つ。
			CTreeNode n = last;

			//ノードは切り取る
			CTreeNode c = Cut();

			//最後のノードの右に挿入
			n.InsertNext( c );
		}
		#endregion

		#region その他
		/// <summary>
		/// 自ノードを頂点とする、トータルのノード数。
		/// </summary>
		public override int count
		{
			get
			{
				// The count includes this node. A leaf returns 1, and a node with two leaf
				// children returns 3.
				int total = 1;
				for( CTreeNode c = child; c != null; c = c.next )
				{
					total += c.count;
				}

				return total;
			}
		}
		#endregion
	}
	#endregion

	#region class Tree
	/// <summary>
	/// 双方向リンクの木のクラス
	/// </summary>
	[Serializable]
	public class Tree : System.Collections.ICollection, ISerializable
	{
		#region プロパティ、変数
		/// <summary>
		/// ROOTノードを返す
		/// </summary>
		public CTreeNode root
		{
			get { return m_root; }
		}

		/// <summary>
		/// このツリーのROOTノード
		/// </summary>
		private CRootRealTreeNode m_root = null;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public Tree()
			: base()
		{
			// Every tree starts with a root whose tree property points back to this tree. That
			// root is what lets nodes reach CreateRealNode.
			m_root = new CRootRealTreeNode( this );
		}

		/// <summary>
		/// コンストラクタ。
		/// oldTreeが持つノードを、これから作成するツリーに作成する
		/// </summary>
		/// <param name="oldTree">情報をもらう。</param>
		public Tree( Tree oldTree )
		{
			m_root = new CRootRealTreeNode( this );

			//oldTreeの木をノードを作成してコピー
			for( CTreeNode n1 = oldTree.root.child; n1 != null; n1 = n1.next )
			{
				//木全てのノードをコピーするが
				//親子兄弟の関係は最初のroot下層のノードは兄弟がいないこととする
				CTreeNode n2 = n1.Copy();
				// Each top-level node is copied with its subtree and appended in turn, which keeps
				// the source order.
				m_root.AddChild( n2 );
			}
		}
		#endregion

		#region シリアライズ
		/// <summary>
		/// 木のシリアライす
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			try
			{
				info.AddValue( "TreeVersion", 1 );
				info.AddValue( "Root", m_root );
			}
			catch( System.Runtime.Serialization.SerializationException serializationException )
			{
				MessageBox.Show( serializationException.ToString() );
			}
		}

		/// <summary>
		/// 木のデシリアライズコンストラクタ
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		internal Tree( SerializationInfo info, StreamingContext context )
		{
			try
			{
				info.GetInt32( "TreeVersion" );
				m_root = (CRootRealTreeNode)info.GetValue( "Root", typeof( CRootRealTreeNode ) );
			}
			catch( Exception e )
			{
				MessageBox.Show( e.ToString() );
			}
		}
		#endregion

		#region 全部消す
		/// <summary>
		/// 登録されているノードを全部消す
		/// </summary>
		public void DeleteAll()
		{
			//ROOTノードを作り直して、登録されているノードを全部削除。
			m_root = new CRootRealTreeNode( this );
		}
		#endregion

		#region ノード生成メソッド
		/// <summary>
		/// ノード生成メソッド
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public virtual CRealTreeNode CreateRealNode( Object o )
		{
			return new CRealTreeNode( o );
		}

		/// <summary>
		/// ノード生成メソッド
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		public virtual CRealTreeNode CopyRealNode( CTreeNode n )
		{
			return new CRealTreeNode( n );
		}
		#endregion

		#region System.Collections.ICollection を実装
		/// <summary>
		/// 常に <see langword="false"/> を返します。
		/// </summary>
		/// <seealso cref="System.Collections.ICollection.IsSynchronized">ICollection.IsSynchronized</seealso>
		public bool IsSynchronized
		{
			get { return false; }
		}


		/// <summary>
		/// 自分自身のオブジェクトを返します。
		/// </summary>
		/// <seealso cref="System.Collections.ICollection.SyncRoot">ICollection.SyncRoot</seealso>
		public object SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// CopyToメソッドは取扱を中止しました
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo( System.Array array, int index )
		{
		}
		#endregion

		#region System.Collections.ICollection を実装
		/// <summary>
		/// ROOTを除いた、ツリー内のノード数を返します。
		/// </summary>
		/// <seealso cref="System.Collections.ICollection.Count">ICollection.Count</seealso>
		public int Count
		{
			get
			{
				// The ROOT node is left out, so an empty tree returns 0.
				return m_root.count - 1;
			}
		}
		#endregion

		#region System.Collections.IEnumerable を実装

		/// <summary>
		/// ツリー上の全ノードを取得するエニュメレーターを返します。
		/// ただしROOTノードは取得しません。
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new Enumerator( this );
		}

		/// <summary>
		/// 深さ優先を保証して、ツリーの全ノードを取得するエニュメレーター
		/// </summary>
		private class Enumerator : System.Collections.IEnumerator
		{
			/// <summary>
			/// 対象の木
			/// </summary>
			private Tree m_tree = null;
	
			/// <summary>
			/// 次のノード
			/// </summary>
			private CTreeNode m_node = null;
			
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="tree"></param>
			public Enumerator( Tree tree )
			{
				m_tree = tree;
				this.Reset();
			}

			/// <summary>
			/// リセットする
			/// </summary>
			public void Reset()
			{
				// The enumerator starts on the root. The first MoveNext steps to its first child,
				// so Current is never read on the root in a normal loop.
				m_node = m_tree.root;
			}

			/// <summary>
			/// 現在位置によって返されるノードのオブジェクト
			/// </summary>
			public Object Current
			{
				get
				{
					// Current returns the stored data, not the node itself. Reading it before
					// MoveNext gives the root's "ROOT" string.
					return m_node.data;
				}
			}

			/// <summary>
			/// 深さを保証して、次のノードに移動させる
			/// </summary>
			/// <returns></returns>
			public bool MoveNext()
			{
				//無いなら返す。
				if( m_node == null )
				{
					return false;
				}

				//次に移動する
				if( m_node.child != null )
				{
					// The walk is pre-order: a node's children are visited before its next
					// sibling.
					m_node = m_node.child;
					return true;
				}
				// The loop climbs until an ancestor has a next sibling. It stops at the root, so
				// it never moves to siblings outside the tree.
				while( m_node.parent != null )
				{
					if( m_node.next != null )
					{
						m_node = m_node.next;
						return true;
					}
					m_node = m_node.parent;
				}
				// Reaching the root means traversal has ended. m_node stays on the root, so
				// further calls also return false.
				return false;
			}
		}
		#endregion
	}
	#endregion

	#region class CRootRealTreeNode : CRealTreeNode
	[Serializable]
	public class CRootRealTreeNode : CRealTreeNode , ISerializable
	{
		/// <summary>
		/// 所属する木。オーバーライドしている木。
		/// </summary>
		public override Tree tree
		{
			get
			{
				// Only the root stores its tree. Every other node finds its tree through this
				// property.
				return m_tree;
			}
		}
	
		/// <summary>
		/// このルートノード木
		/// </summary>
		private Tree m_tree = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="tree"></param>
		public CRootRealTreeNode( Tree tree ) : base("ROOT")
		{
			// The root's data is the string "ROOT", which ToString and Current return for it.
			m_tree = tree;
		}

		/// <summary>
		/// シリアライズする
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public new void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			//シリアライズする親クラスを呼び出す
			base.GetObjectData( info, context );

			try
			{
				//バージョン情報
				info.AddValue( "RootRealTreeNodeVersion", 1 );

				// The tree and its root point at each other. The formatter resolves this cycle by
				// object reference.
				info.AddValue( "Tree", m_tree );
			}
			catch( System.Runtime.Serialization.SerializationException serializationException )
			{
				MessageBox.Show( serializationException.ToString() );
			}			
		}

		/// <summary>
		/// デシリアライズコンストラクタ
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		internal CRootRealTreeNode( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			try
			{
				info.GetInt32( "RootRealTreeNodeVersion" );

				// This restores the back reference. Until it is set, nodes below this root see
				// tree as null.
				m_tree = (Tree)info.GetValue( "Tree", typeof( Tree ) );
			}
			catch( Exception e )
			{
				MessageBox.Show( e.ToString() );
			}
		}
	}
	#endregion
}
