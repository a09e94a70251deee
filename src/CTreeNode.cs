using System;
using System.Windows.Forms;
using System.Runtime.Serialization;


namespace EasiReports
{
	/// <summary>
	/// 木ノードの基底クラス
	/// </summary>
	[Serializable]
	public abstract class CTreeNode : ISerializable
	{
		#region プロパティ
		/// <summary>
		/// 木
		/// </summary>
		public abstract Tree tree { get; }

		/// <summary>
		/// 木の最上位ノード(ROOT)
		/// </summary>
		public abstract CTreeNode root { get; }

		/// <summary>
		/// 親の親について申し訳ないが、EXCELで
		///  根
		///  根ー幹
		///  根ー幹ー枝
		///  根ー幹ー枝ー葉
		/// って感じで言ったらその幹ノード
		/// </summary>
		public abstract CTreeNode top { get; }

		/// <summary>
		/// 親ノード
		/// </summary>
		public abstract CTreeNode parent { get; }

		/// <summary>
		/// 前の兄弟ノード
		/// </summary>
		public abstract CTreeNode previous { get; }

		/// <summary>
		/// 次の兄弟ノード
		/// </summary>
		public abstract CTreeNode next { get; }

		/// <summary>
		/// 子ノード
		/// </summary>
		public abstract CTreeNode child { get; }

		/// <summary>
		/// 自分の親から見た、一番最初のノード
		/// </summary>
		public abstract CTreeNode first { get; }

		/// <summary>
		/// 自分の親から見た、一番最後のノード
		/// </summary>
		public abstract CTreeNode last { get; }

		/// <summary>
		/// このノードが木の根ノードか否か
		/// </summary>
		public abstract bool isRoot { get; }

		/// <summary>
		/// このノードが木の「幹」ノードか否か
		/// </summary>
		public abstract bool isTop { get; }

		/// <summary>
		/// 親ノードはあるか
		/// </summary>
		public abstract bool hasParent { get; }

		/// <summary>
		/// 左の兄弟ノードはあるか
		/// </summary>
		public abstract bool hasPrevious { get; }

		/// <summary>
		/// 右の兄弟ノードはあるか
		/// </summary>
		public abstract bool hasNext { get; }

		/// <summary>
		/// 子ノードはあるか
		/// </summary>
		public abstract bool hasChild { get; }

		/// <summary>
		/// このノードは、親ノードから見て、最初か
		/// </summary>
		public abstract bool isFirst { get; }

		/// <summary>
		/// このノードは、親ノードから見て、最後か	
		/// </summary>
		public abstract bool isLast { get; }

		/// <summary>
		/// 保持しているデータ
		/// </summary>
		public virtual object data
		{
			// Subclasses may override this accessor, but the base constructors and the serializer
			// read and write m_data directly.
			get { return m_data; }
			set { m_data = value; }
		}

		#endregion

		#region インスタンス変数
		/// <summary>
		/// データ
		/// </summary>
		protected object m_data = null;

		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="o"></param>
		public CTreeNode( object o ) : base()
		{
			// A null value is stored as given. ToString on a node built this way then throws,
			// because it dereferences data.
			m_data = o;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public CTreeNode( CTreeNode o )
		{
			// This shares the data reference and does not clone it, so both nodes point at the
			// same report item.
			m_data = o.m_data;
		}
		#endregion

		#region InsertNext/InsertPrevious/InsertChild/Delete
		/// <summary>
		/// 兄弟ノードを指定オブジェクトで作成し、
		/// 自分の左に挿入する。
		/// </summary>
		/// <remarks>
		/// 作られたのはCRealTreeNode型だから、
		/// 返り値もCRealTreeNodeでも良さそうだけど、
		/// CVirtualTreeNodeとかで継承したくなる可能性もあるから。
		/// ちなみに継承したらnewを貼っ付けるか上書きするかしてください。
		/// </remarks>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public abstract CTreeNode InsertPrevious( object o );

		/// <summary>
		/// 兄弟ノードを指定オブジェクトで作成し、
		/// 自分の右に挿入する。
		/// </summary>
		/// <remarks>
		/// 作られたのはCRealTreeNode型だから、
		/// 返り値もCRealTreeNodeでも良さそうだけど、
		/// CVirtualTreeNodeとかで継承したくなる可能性もあるから。
		/// ちなみに継承したらnewを貼っ付けるか上書きするかしてください。
		/// </remarks>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public abstract CTreeNode InsertNext( object o );

		/// <summary>
		/// 子供ノードを指定オブジェクトで作成し、
		/// 自分に挿入する。
		/// </summary>
		/// <remarks>
		/// 作られたのはCRealTreeNode型だから、
		/// 返り値もCRealTreeNodeでも良さそうだけど、
		/// CVirtualTreeNodeとかで継承したくなる可能性もあるから。
		/// ちなみに継承したらnewを貼っ付けるか上書きするかしてください。
		/// </remarks>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public abstract CTreeNode InsertChild( object o );

		/// <summary>
		/// 兄弟ノードを指定オブジェクトで作成し、
		/// 親ノードから見て、最後に挿入する。
		/// </summary>
		/// <remarks>
		/// 返り値はCTreeNodeにする。
		/// </remarks>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public abstract CTreeNode Add( object o );

		/// <summary>
		/// 子ノードを指定オブジェクトで作成し、
		/// 最後の子ノードとして挿入する。
		/// </summary>
		/// <param name="o">作られるノードに持たせようとするオブジェクト</param>
		/// <returns>作成されたノード</returns>
		public abstract CTreeNode AddChild( object o );

		/// <summary>
		/// 兄弟ノードを作成せずに、ノードを挿入する。
		/// </summary>
		/// <param name="node"></param>
		public abstract void InsertPrevious( CTreeNode node );

		/// <summary>
		/// 兄弟ノードを作成せずに、ノードを挿入する。
		/// </summary>
		/// <param name="node"></param>
		public abstract void InsertNext( CTreeNode node );

		/// <summary>
		/// 子ノードを作成せずに、ノードを挿入する。
		/// </summary>
		/// <param name="node"></param>
		public abstract void InsertChild( CTreeNode node );
		
		/// <summary>
		/// 兄弟ノードを作成せずに、末尾にノードを追加する。
		/// </summary>
		/// <param name="node"></param>
		public abstract void Add( CTreeNode node );

		/// <summary>
		/// 子ノードを作成せずに、最後に子ノードを追加する。
		/// </summary>
		/// <param name="node"></param>
		public abstract void AddChild( CTreeNode node );

		/// <summary>
		/// ノードを切り取る。
		/// </summary>
		/// <returns>切り取ったノード。</returns>
		public abstract CTreeNode Cut();

		/// <summary>
		/// ノードをコピーする。
		/// 親から見える関係は失われます。
		/// </summary>
		/// <returns>コピーしたノード。</returns>
		public abstract CTreeNode Copy();

		/// <summary>
		/// ノードを削除する。
		/// </summary>
		public abstract void Delete();
		#endregion

		#region 移動できるかチェック/移動
		/// <summary>
		/// 親ノードに移動できるか
		/// </summary>
		public abstract bool canMoveToParent { get; }

		/// <summary>
		/// 左のノードに移動できるか
		/// </summary>
		public abstract bool canMoveToPrevious { get; }

		/// <summary>
		/// 右のノードに移動できるか
		/// </summary>
		public abstract bool canMoveToNext { get; }

		/// <summary>
		/// 子のノードに移動できるか
		/// </summary>
		public abstract bool canMoveToChild { get; }

		/// <summary>
		/// 親から見て最初のノードに移動できるか
		/// </summary>
		public abstract bool canMoveToFirst { get; }

		/// <summary>
		/// 親から見て最後のノードに移動できるか
		/// </summary>
		public abstract bool canMoveToLast { get; }

		/// <summary>
		/// 親ノードに移動
		/// </summary>
		public abstract void MoveToParent();

		/// <summary>
		/// 左の兄弟ノードに移動
		/// </summary>
		public abstract void MoveToPrevious();

		/// <summary>
		/// 右の兄弟ノードに移動
		/// </summary>
		public abstract void MoveToNext();

		/// <summary>
		/// 左の子ノードに移動
		/// </summary>
		public abstract void MoveToChild();

		/// <summary>
		/// 一番左の兄弟ノードに移動
		/// </summary>
		public abstract void MoveToFirst();

		/// <summary>
		/// 一番右の兄弟ノードに移動
		/// </summary>
		public abstract void MoveToLast();
		#endregion

		#region その他
		/// <summary>
		/// 自ノードを頂点とする、トータルのノード数。
		/// </summary>
		public abstract int count { get; }

		/// <summary>
		/// 文字列化する
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// This fails with an exception when data is null. For the root node it returns "ROOT".
			return data.ToString();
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
			// Any SerializationException raised while adding values is shown in a message box and
			// not rethrown, so a save can finish with some fields missing.
			try
			{
				// The deserialization constructor reads this key back as an Int32. Both sides must
				// keep the same key name.
				info.AddValue( "TreeNodeVersion", 1 );
				// The data object itself is serialized, so its type must be serializable for a
				// save to succeed.
				info.AddValue( "Data", m_data );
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
		internal CTreeNode( SerializationInfo info, StreamingContext context )
		{
			try
			{
				// The value is read only to make sure the key is present. A missing key throws and
				// ends up in the catch below.
				info.GetInt32( "TreeNodeVersion" );
				// If reading fails, m_data keeps the null set by the field initializer.
				m_data = info.GetValue( "Data", typeof( object ) );
			}
			catch( Exception e )
			{
				// Any failure is shown to the user and then swallowed. Construction still
				// finishes, with whatever fields were read before the failure.
				MessageBox.Show( e.ToString() );
			}
		}
		#endregion
	}
}
