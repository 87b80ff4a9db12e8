/*
 * Holds banner records loaded from a CSV text asset in static storage and answers lookups between
 * banner IDs, notice IDs and relation IDs. Initialize must run before any getter, since it fills
 * the dictionary keyed by banner ID and the list of the same IDs in row order that everything else
 * reads. Single-value getters index the dictionary directly, while the bool-returning lookups scan
 * the list by index and report a miss as false with InvalidID. The combined lookups chain two of
 * these, e.g. relation ID to banner ID to notice ID.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using MinoType;
using Debug = Evlalin.Debug;

// バナーテーブル
namespace Table
{
    public class BannerTable
    {
        /// <summary>
        /// One CSV row; fields follow the column order read in Initialize.
        /// </summary>
        class BannerData
        {
            public string _name;                        // 名前
            public ValueUInt _bannerGraphicID;         // バナーグラフィックID
            public ValueInt _bridgeNoticeIDdevelop;      // 開発ページからのお知らせID
            public ValueInt _bridgeNoticeIDmaster;       // マスターページからのお知らせID
            public ValueUInt _relationID;               // 組み合わせ（IDType { MinoType/IDType }）
            public bool _sceneChangeViewFlag;   // シーン遷移をさせるかどうかのフラグ
            public ValueUInt _parentBannerID;           // パラメーターを引き継ぐ親のバナーID
        }

        /// <summary>
        /// Set only after a successful load, so a failed asset load lets the next call retry.
        /// </summary>
        static bool _initialize = false;

        static Dictionary<ValueUInt, BannerData> _datas = new Dictionary<ValueUInt, BannerData>();
        /// <summary>
        /// Keeps CSV row order for index-based scans; it grows in step with _datas, so its length
        /// matches GetSize().
        /// </summary>
        static List<ValueUInt> _IDs = new List<ValueUInt>();

        /// <summary>
        /// テーブルのサイズを取得
        /// </summary>
        public static int GetSize()
        {
            // Valid record indexes for GetID run from 0 to this count minus one.
            return _datas.Count;
        }

        /// <summary>
        /// 名前取得
        /// </summary>
        public static string GetName( uint bannerID )
        {
            // Throws KeyNotFoundException for an ID not in the table, as do the other direct
            // getters.
            return _datas[new ValueUInt(bannerID)]._name;
        }

        /// <summary>
        /// ID取得（GetSize()の範囲で連番内容を検索する）
        /// </summary>
        public static uint GetID( uint recordIndex )
        {
            // recordIndex is a row position, not a banner ID; out-of-range values throw.
            return _IDs[(int)recordIndex].value;
        }

        /// <summary>
        /// 紐付きのお知らせIDからBannerIDを取得
        /// </summary>
        public static bool GetIDByNoticeID(int bridgeNoticeID, out uint bannerID)
        {
            // Returns the first match in CSV row order, so if several banners share a notice ID,
            // only the earliest is found.
            for( uint i = 0; i < GetSize(); ++i){
                bannerID = GetID( i );
                if( GetBridgeNoticeID( bannerID ) == bridgeNoticeID ){
                    return true;
                }
            }
            bannerID = Game.Defines.InvalidID;
            return false;
        }

        /// <summary>
        /// リレーションIDからBannerIDを取得
        /// </summary>
        public static bool GetIDByRelationID(uint releationID, out uint bannerID)
        {
            // Scans in row order, so duplicate relation IDs resolve to the first row.
            for (uint i = 0; i < GetSize(); ++i)
            {
                bannerID = GetID(i);
                if( GetRelationID( bannerID ) == releationID )
                {
                    return true;
                }
            }
            bannerID = Game.Defines.InvalidID;
            return false;
        }

        /// <summary>
        /// 紐付けられたお知らせIDを取得
        /// </summary>
        public static int GetBridgeNoticeID( uint bannerID )
        {
            // Reads only the master-page notice ID; the develop-page column is stored but not
            // returned here.
            return _datas[new ValueUInt(bannerID)]._bridgeNoticeIDmaster.value;
        }

        /// <summary>
        /// 紐付けられたお知らせIDを取得
        /// </summary>
        public static bool GetBridgeNoticeID( uint bannerID, out int noticeID )
        {
            // Checks that the ID exists before the throwing getter, so unknown IDs give false
            // instead of an exception.
            for( uint i = 0; i < GetSize(); ++i )
            {
                if( GetID(i) == bannerID )
                {
                    noticeID = GetBridgeNoticeID( bannerID );
                    // A row that exists but holds InvalidID as its notice still reports false.
                    return (noticeID != Game.Defines.InvalidID);
                }
            }

            noticeID = (int)Game.Defines.InvalidID;
            return false;
        }

        /// <summary>
        /// 紐付けられたリレーションIDからお知らせIDを取得
        /// </summary>
        public static bool GetBridgeNoticeIDByRelationID(uint relationID, out int bridgeNoticeID)
        {
            uint bannerID = Game.Defines.InvalidID;

            // Fails when no banner carries the relation; otherwise a banner with no notice fails
            // on the second step.
            if (!GetIDByRelationID(relationID, out bannerID))
            {
                bridgeNoticeID = (int)Game.Defines.InvalidID;
                return false;
            }

            if (!GetBridgeNoticeID(bannerID, out bridgeNoticeID))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// バナー画像の取得
        /// </summary>
        /// <returns>画像ID</returns>
        public static uint GetBannerGraphicID(uint bannerID)
        {
            return _datas[new ValueUInt(bannerID)]._bannerGraphicID.value;
        }

        /// <summary>
        /// 特殊ルールのリレーション取得
        /// </summary>
        public static uint GetRelationID( uint bannerID )
        {
            return _datas[new ValueUInt(bannerID)]._relationID.value;
        }

        /// <summary>
        /// 特殊ルールのリレーション取得
        /// </summary>
        public static bool GetRelationID( uint bannerID, out uint relationID )
        {
            for( uint i = 0; i < GetSize(); ++i )
            {
                if( GetID(i) == bannerID )
                {
                    relationID = GetRelationID( bannerID );
                    return ( relationID != Game.Defines.InvalidID );
                }
            }

            relationID = Game.Defines.InvalidID;
            return false;
        }
        
        //お知らせIDからリレーションIDを求める
        public static bool GetRelationIDByBridgeNoticeID( int bridgeNoticeID,out uint relationID )
        {
            uint bannerID = Game.Defines.InvalidID;

            // The banner is the first row with this master notice ID; other rows sharing it are
            // ignored.
            if (!GetIDByNoticeID(bridgeNoticeID, out bannerID))
            {
                relationID = Game.Defines.InvalidID;
                return false;
            }

            if (!GetRelationID(bannerID, out relationID))
            {
                return false;
            }
            return true;
        }

        //複数のイベントに紐付こうとするお知らせIDかどうか
        public static bool IsBridgeNoticeIDWithMultipleEventID( int bridgeNoticeID )
        {
            uint savedEventID = Game.Defines.InvalidID;
            // Example: banners with notice 5 and event relations E1, E1, E2 return true at the
            // third; with only E1, E1 it ends false.
            for ( uint i=0; i < GetSize(); i++ )
            {
                uint bannerID = GetID( i );
                if ( GetBridgeNoticeID( bannerID ) != bridgeNoticeID ) continue;

                uint RelationID = GetRelationID( bannerID );

                // Banners with no relation, or a relation not of EventID type, never count toward
                // the check.
                if ( RelationID == Game.Defines.InvalidID ) continue;

                if(  ConvertID.IsIDType(RelationID, MinoType.IDType.EventID))
                {
                    // The first event ID found is remembered; a later, different one proves the
                    // notice is shared across events.
                    if (savedEventID != Game.Defines.InvalidID && 
                        savedEventID != RelationID)
                    {
                        return true;
                    }
                    else {
                        savedEventID = RelationID;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// シーン遷移フラグの取得
        /// </summary>
        public static bool GetSceneChangeViewFlag( uint bannerID )
        {
            return _datas[ new ValueUInt(bannerID) ]._sceneChangeViewFlag;
        }

        /// <summary>
        /// 親BannerIDの取得
        /// </summary>
        public static uint GeParentBannerID( uint bannerID )
        {
            // Returns the raw stored value, with no check that the parent ID is itself in the
            // table.
            return _datas[new ValueUInt(bannerID)]._parentBannerID.value;
        }

        /// <summary>
        /// テーブル読み込み
        /// </summary>
        public static void Initialize( bool reload = false )
        {
            // A reload empties both stores before loading, so if the asset then fails to load the
            // table stays empty while _initialize remains true from the earlier load.
            if( reload )
            {
                _datas.Clear();
                _IDs.Clear();
            }
            else if( _initialize )
            {
                return;
            }

            Debug.Log( "Table.BannerTable.Initialize()" );
            string assetName;
            TextAsset file = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/BannerTable", ".csv", out assetName );
            if ( file == null ){
                Debug.LogFormat( "<color=red>[Table.BannerTable] ERROR! Failure Asset Load.</color>" );
                return;
            }

            string[][] _data = CSV.ReadCSV( file );
            // Row 0 holds only the version in its first cell and is skipped by the loop below.
            Debug.LogFormat( "-> ver.{0}", _data[0][0] );

            // Columns: ID, name, graphic ID, develop notice ID, master notice ID, relation ID,
            // scene-change flag, parent ID; a malformed number throws FormatException and stops
            // the load.
            for( int i = 1; i < _data.Length; ++i)
            {
                ValueUInt ID = new ValueUInt();
                BannerData data = new BannerData();

                int wordIndex = 0;
                ID.value =  uint.Parse( _data[i][wordIndex++] );
                data._name = _data[i][wordIndex++];
                data._bannerGraphicID.value = uint.Parse( _data[i][wordIndex++] );
                data._bridgeNoticeIDdevelop.value = int.Parse(_data[i][wordIndex++]);
                data._bridgeNoticeIDmaster.value = int.Parse(_data[i][wordIndex++]);
                data._relationID.value = uint.Parse(_data[i][wordIndex++]);
                // Only the exact text "1" means true; any other value, including "true", reads as
                // false.
                data._sceneChangeViewFlag = ( _data[i][wordIndex++] == "1" );
                data._parentBannerID.value = uint.Parse( _data[i][wordIndex++] );

                // A duplicate banner ID throws here before the list is updated, leaving earlier
                // rows loaded and _initialize unset.
                _datas.Add( ID, data );
                _IDs.Add( ID );
            }

            _initialize = true;
        }
    }
}
