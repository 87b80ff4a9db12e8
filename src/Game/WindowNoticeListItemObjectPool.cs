/*
 * Pools the GameObjects used by notice list rows, keyed by their ListItemType. Each registered
 * object sits in either the free list or the used list. GetObject moves the first free object of
 * the requested type to the used list, and ReturnObject moves it back. Asking for a type with no
 * free object, or returning an object the pool did not hand out, logs an error and does nothing
 * else.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game
{
    namespace Prefab
    {
        public class WindowNoticeListItemObjectPool
        {
            //---------------------------------------------------------------
            // Variables.
            //--------------------------------------------------------------
            private GameObject _parentObject;

            /// <summary>
            /// Free objects, searched in order by GetObject.
            /// </summary>
            private List<ObjectData> _objectDatas = new List<ObjectData>();
            /// <summary>
            /// Objects currently handed out, searched by ReturnObject.
            /// </summary>
            private List<ObjectData> _usedObjectDatas = new List<ObjectData>();



            //---------------------------------------------------------------
            // Private variables.
            //---------------------------------------------------------------.
            private class ObjectData
            {
                public WindowNoticeListItem.ListItemType _listItemType;
                public GameObject _gameObject;
            }

            //---------------------------------------------------------------
            // Public member function
            //---------------------------------------------------------------.
            public WindowNoticeListItemObjectPool(GameObject parentObject)
            {
                _parentObject = parentObject;
            }

            //プールにオブジェクトを登録する
            public void EntryObject(GameObject gameObjectOrigin, WindowNoticeListItem.ListItemType listItemType, int objectNum)
            {
                // Registering objectNum objects uses the passed object as the first entry and
                // instantiated copies for the rest. For example, objectNum 3 gives the original
                // plus two copies.
                for (int num = 0; num < objectNum; num++)
                {
                    ObjectData setObject = new ObjectData();
                    setObject._listItemType = listItemType;



                    if (num == 0)
                    {
                        //初回読み込みは引数オブジェクトをそのまま使用
                        setObject._gameObject = gameObjectOrigin;
                    }
                    else
                    {
                        setObject._gameObject = UnityEngine.Object.Instantiate(gameObjectOrigin) as GameObject;
                    }

                    //親オブジェクトに追加する
                    if (_parentObject != null)
                    {
                        // With no parent object, copies are still instantiated but never added to
                        // the pool, so GetObject cannot find them.
                        _objectDatas.Add(setObject);
                        setObject._gameObject.transform.SetParent(_parentObject.transform, false);
                    }
                }
            }

            public GameObject GetObject(WindowNoticeListItem.ListItemType listItemType)
            {
                ObjectData retObject = null;
                foreach (ObjectData objectData in _objectDatas)
                {
                    // A linear search that takes the first free object of the type.
                    if (objectData._listItemType == listItemType)
                    {
                        retObject = objectData;
                        break;
                    }
                }

                if (retObject == null)
                {
                    Debug.LogFormat("<color=red>[WindowNoticeListItemObjectPool.GetObject] ERROR! Not Found Object.</color>");
                    return null;
                }

                _objectDatas.Remove(retObject);
                _usedObjectDatas.Add(retObject);

                return retObject._gameObject;
            }

            public void ReturnObject(GameObject gameObject)
            {
                ObjectData retObject = null;
                foreach (ObjectData objectData in _usedObjectDatas)
                {
                    // Matches by object reference, so only objects handed out by GetObject are
                    // accepted back.
                    if (objectData._gameObject == gameObject)
                    {
                        retObject = objectData;
                        break;
                    }
                }

                if (retObject == null)
                {
                    Debug.LogFormat("<color=red>[WindowNoticeListItemObjectPool.ReturnObject] ERROR! Not Found Object.</color>");
                    return;
                }

                _usedObjectDatas.Remove(retObject);
                _objectDatas.Add(retObject);
            }

        }
    }
}
