/*
 * Keeps a fixed pool of prefab instances, created hidden in Awake, and hands them out onto a
 * row-by-column grid of squares. Locate takes the first pooled object, then places and shows it.
 * Remove hides an object and appends it back to the pool, and Move shifts a placed object to an
 * empty square. Each instance sits either in the pool or in one cell, with its own col and row
 * kept in step with that cell; Remove and Move compare the two to reject objects they don't hold.
 * Queries scan the grid row by row and filter through an optional CheckCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// フロアオブジェクトマネージャー
	/// </summary>
	/// <typeparam name="T">フロアオブジェクトを継承したクラス</typeparam>
	public class FloorObjectManager<T> : MonoBehaviour, IFloorObjectManager where T : FloorObject
	{
		#region Delegate
		public delegate bool CheckCallback( T floorObject );
		#endregion

		#region Field
		public GameObject _prefab;
		public Transform _rootTransform;
		/// <summary>
		/// Number of instances created in Awake; Locate returns null once all of them are placed.
		/// </summary>
		public int _capacity = 0;

		/// <summary>
		/// Count of placed objects: incremented in Locate, decremented in Remove, left unchanged by
		/// Move.
		/// </summary>
		protected int _locatableObjectCount = 0;

		/// <summary>
		/// Holds the hidden instances; Locate takes from the front and Remove appends to the back.
		/// </summary>
		protected List<T> _unusedFloorObjects = new List<T>();

		/// <summary>
		/// フロアオブジェクト
		/// </summary>
		protected T[][] _floorObjects = new T[SquareInfo.squareRowCount][];
		#endregion

		#region Unity Method
		/// <summary>
		/// Allocates every grid row before the pool is built; storage is indexed [row][col] even
		/// though the public methods take (col, row).
		/// </summary>
		void Awake() {

			for( int row = 0; row < SquareInfo.squareRowCount; ++row ) {
				_floorObjects[ row ] = new T[ SquareInfo.squareColCount ];
			}

			for( int instanceIndex = 0; instanceIndex < _capacity; ++instanceIndex ) {
				GameObject instance = Instantiate( _prefab ) as GameObject;
				// Passing false keeps the prefab's local position, rotation and scale under the
				// root rather than its world placement.
				instance.transform.SetParent( _rootTransform, false );
				T comp = instance.GetComponent<T>();
				_unusedFloorObjects.Add( comp );
				comp.SetVisible( false );
			}
		}
		#endregion

		#region Public Method
		/// <summary>
		/// フロアオブジェクトの取得
		/// </summary>
		/// <param name="col">列</param>
		/// <param name="row">行</param>
		/// <returns>フロアオブジェクト</returns>
		public T this[int col, int row] {
			// Callers pass (col, row) but storage is [row][col]; values outside the grid throw an
			// index exception.
			get { return _floorObjects[ row ][ col ]; }
		}

		/// <summary>
		/// フロアオブジェクトの取得
		/// </summary>
		/// <param name="col">列</param>
		/// <param name="row">行</param>
		/// <returns>フロアオブジェクト</returns>
		public T this[ValueInt col, ValueInt row] {
			get { return _floorObjects[ row.value ][ col.value ]; }
		}

		public FloorObject GetFloorObject( int col, int row ) {
			return _floorObjects[ row ][ col ];
		}

		/// <summary>
		/// ToArray returns a snapshot, so later Locate or Remove calls don't change an array
		/// already handed out.
		/// </summary>
		public T[] GetUnused() {
			// 非アクティブなフロアオブジェクトの取得
			return _unusedFloorObjects.ToArray();
		}

		/// <summary>
		/// 全フロアオブジェクトのコライダ有効設定
		/// </summary>
		/// <param name="enable">有効にするならば true</param>
		public void SetEnable( bool enable ) {

			// アクティブなフロアオブジェクト
			foreach( T[] line in _floorObjects ) {
				foreach( T floorObject in line ) {
					if ( floorObject != null ) {
						floorObject.SetEnable( enable );
					}
				}

			}

			// 非アクティブなフロアオブジェクト
			foreach( T floorObject in _unusedFloorObjects ) {
				if ( floorObject != null ) {
					floorObject.SetEnable( enable );
				}
			}

		}

		/// <summary>
		/// 全フロアオブジェクトがready状態かを取得
		/// </summary>
		public bool IsReady() {

			// Checks placed objects only and ignores pooled ones; an empty grid counts as ready.
			foreach( T[] line in _floorObjects ) {
				foreach( T floorObject in line ) {
					if ( floorObject != null ) {
						if ( !floorObject.IsReady() ) {
							return false;
						}
					}
				}

			}

			return true;
		}

		/// <summary>
		/// マスを指定してフロアオブジェクトを配置
		/// </summary>
		/// <param name="col">列</param>
		/// <param name="row">行</param>
		/// <returns>配置したフロアオブジェクト</returns>
		public T Locate( int col, int row ) {

			// 既に配置されているフロアオブジェクトは未使用リストに戻す
			Remove( col, row );

			// The Remove above may have just returned the cell's old object to the pool. With
			// capacity 1 and the only object at (2,3), Locate(2,3) returns it to the pool and then
			// places it again rather than failing.
			if ( _unusedFloorObjects.Count <= 0 ) {
				// 非アクティブのフロアオブジェクトがない
				// 配置失敗
				return null;
			}

			// 未使用の先頭を配置
			T unusedFloorObject = _unusedFloorObjects[ 0 ];
			// Initialize runs before the object is shown or positioned. Reset runs last, after
			// col, row and localPosition hold the final square.
			unusedFloorObject.Initialize();

			// マスに登録
			_floorObjects[ row ][ col ] = unusedFloorObject;

			// 未使用リストから削除
			_unusedFloorObjects.Remove( unusedFloorObject );

			++_locatableObjectCount;

			// 表示にする
			unusedFloorObject.SetVisible( true );

			unusedFloorObject.col = col;
			unusedFloorObject.row = row;
			unusedFloorObject.transform.localPosition = SquareInfo.GetPosition( col, row );

			unusedFloorObject.Reset();

			return unusedFloorObject;
		}

		/// <summary>
		/// マスを指定してフロアオブジェクトを削除する
		/// </summary>
		/// <param name="col">列</param>
		/// <param name="row">行</param>
		/// <returns>削除に成功したら true</returns>
		public bool Remove( int col, int row ) {
			// Reads the cell directly, so an empty cell reaches the null check in Remove(T) and
			// returns false.
			return Remove( _floorObjects[ row ][ col ] );
		}

		/// <summary>
		/// フロアオブジェクトを削除する
		/// </summary>
		/// <param name="floorObject">削除するフロアオブジェクト</param>
		/// <returns>削除に成功したら true</returns>
		public virtual bool Remove( T floorObject ) {

			if ( floorObject == null ) return false;

			// A pooled object still carries the col and row of its last square, which now hold
			// null or another object. Removing the same object twice therefore returns false the
			// second time.
			if ( _floorObjects[ floorObject.row ][ floorObject.col ] != floorObject ) {
				// このマネージャの所属するフロアオブジェクトじゃない
				return false;
			}

			// OnRemove runs while the object is still visible and still registered in its cell.
			floorObject.OnRemove();

			// 非表示にする。
			floorObject.SetVisible( false );

			// 未使用リストに入れる。
			_unusedFloorObjects.Add( floorObject );

			// マスから除去
			_floorObjects[ floorObject.row ][ floorObject.col ] = null;

			--_locatableObjectCount;

			return true;
		}

		/// <summary>
		/// このフロアオブジェクトマネージャに属する全てのフロアオブジェクトを削除
		/// </summary>
		public void Clear() {

			for( int row = 0; row < SquareInfo.squareRowCount; ++row ) {

				for( int col = 0; col < SquareInfo.squareColCount; ++col ) {

					Remove( col, row );
				}
			}

		}

		/// <summary>
		/// マスを指定してフロアオブジェクトを移動
		/// </summary>
		/// <param name="col">列</param>
		/// <param name="row">行</param>
		/// <param name="floorObject">移動するフロアオブジェクト</param>
		public bool Move( T floorObject, int col, int row ) {

			if ( floorObject == null ) return false;

			if ( _floorObjects[ floorObject.row ][ floorObject.col ] != floorObject ) {
				// このマネージャの所属するフロアオブジェクトじゃない
				return false;
			}

			// The destination must be empty, so moving an object onto its own square fails because
			// that cell holds the object itself.
			if ( _floorObjects[ row ][ col ] != null ) {
				return false;
			}

			// 移動前のマスから外す
			_floorObjects[ floorObject.row ][ floorObject.col ] = null;

			// 移動先のマスに配置
			_floorObjects[ row ][ col ] = floorObject;
			floorObject.col = col;
			floorObject.row = row;
			floorObject.transform.localPosition = SquareInfo.GetPosition( col, row );

			return true;
		}

		/// <summary>
		/// 指定したチェックに合格した配置されているフロアオブジェクトを取得
		/// </summary>
		/// <param name="check">フロアオブジェクト内容をチェックするメソッド</param>
		/// <returns>配置されているフロアオブジェクト</returns>
		public T[] GetLocatableObjects( CheckCallback check = null ) {

			List<T> floorObjects = new List<T>();

			foreach( T[] line in _floorObjects ) {
				foreach( T floorObject in line ) {
					if ( floorObject != null ) {
						if ( check == null || check( floorObject ) ) {
							floorObjects.Add( floorObject );
						}
					}
				}

			}

			return floorObjects.ToArray();

		}

		/// <summary>
		/// 指定したチェックに合格した間に配置されているフロアオブジェクトを取得
		/// </summary>
		/// <param name="check">フロアオブジェクト内容をチェックするメソッド</param>
		/// <returns>配置されているフロアオブジェクト</returns>
		public T[] GetLocatableVisibleObjects( CheckCallback check = null ) {

			// Wraps the caller's check so that IsAppeared is tested first and the caller's check
			// runs only for appeared objects.
			return ( GetLocatableObjects( delegate( T floorObject ) {
				return floorObject.IsAppeared() && ( check == null || check( floorObject ) );
			} ) );

		}

		public T[] GetLocatableTargetObjects( CheckCallback check = null ) {

			return ( GetLocatableObjects( delegate( T floorObject ) {
				// Same pattern, gated on CanTarget, which by default falls back to IsAppeared.
				return floorObject.CanTarget() && ( check == null || check( floorObject ) );
			} ) );

		}

		public int GetLocatableObjectCount() {
			return _locatableObjectCount;
		}

		/// <summary>
		/// Covers the 3×3 block centred on (col, row), including the centre square. GetObjects
		/// clips the block at the edges, so (0,0) scans only cols 0–1 and rows 0–1.
		/// </summary>
		public T[] GetAroundObjects( int col, int row, CheckCallback check = null ) {

			int colStart = col - 1;
			int rowStart = row - 1;

			int colEnd = col + 1;
			int rowEnd = row + 1;

			return ( GetObjects( colStart, colEnd, rowStart, rowEnd, check ) );

		}

		public int GetAroundObjectCount( int col, int row, CheckCallback check = null ) {

			T[] objects = GetAroundObjects( col, row, check );

			return ( objects.Length );

		}

		public T[] GetVerticalObjects( int col, int row, CheckCallback check = null ) {

			// Spans the whole column col, from row 0 to the last row.
			int colStart = col;
			int rowStart = 0;

			int colEnd = col;
			int rowEnd = SquareInfo.squareRowCount - 1;

			return ( GetObjects( colStart, colEnd, rowStart, rowEnd, check ) );
		}
		public T[] GetHorizontalObjects( int col, int row, CheckCallback check = null ) {

			int colStart = 0;
			int rowStart = row;

			int colEnd = SquareInfo.squareColCount - 1;
			int rowEnd = row;

			return ( GetObjects( colStart, colEnd, rowStart, rowEnd, check ) );
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Clamps the inclusive bounds to the grid, then scans row by row. If clamping leaves an
		/// inverted range, the loops never run and the result is empty; for example, around col -5
		/// gives colStart 0 and colEnd -4.
		/// </summary>
		T[] GetObjects( int colStart, int colEnd, int rowStart, int rowEnd, CheckCallback check = null ) {

			List<T> floorObjects = new List<T>();

			if ( colStart < 0 ) {
				colStart = 0;
			}

			if ( rowStart < 0 ) {
				rowStart = 0;
			}

			if ( colEnd >= SquareInfo.squareColCount ) {
				colEnd = SquareInfo.squareColCount - 1;
			}

			if ( rowEnd >= SquareInfo.squareRowCount ) {
				rowEnd = SquareInfo.squareRowCount - 1;
			}

			for( int row = rowStart; row <= rowEnd; ++row ) {
				for( int col = colStart; col <= colEnd; ++col ) {
					T floorObject = this[ col, row ];

					if ( floorObject != null ) {
						if ( check == null || check( floorObject ) ) {
							floorObjects.Add( floorObject );
						}
					}
				}
			}

			return floorObjects.ToArray();

		}
		#endregion
	}
}
