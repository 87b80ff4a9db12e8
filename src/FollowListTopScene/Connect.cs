/*
 * Queues follow-related network requests and sends them one at a time, keeping the latest response
 * of each kind. Callers add requests with Request, call Update repeatedly to send the head of the
 * queue, and poll IsConnectEnd to learn when the queue is empty and no reply is pending. Each
 * callback clears _waitResponse and stores its response only when it is non-null, so a null reply
 * leaves the previous data in place.
 */
using System.Collections.Generic;
using Game.GameNetworkCommand;

namespace FollowListTopScene
{
    public class Connect
    {
        public enum RequestType
        {
            FollowList,
            FollowerList,
            FollowerNum,
        }

        public struct RequestData
        {
            public RequestType  type;
            /// <summary>
            /// SendRequest does not read this, and Request(RequestType) leaves it at 0.
            /// </summary>
            public uint         playerID;
        }

        List<RequestData> _reserveRequestDatas = null;

        ResponseUserFollowList _networkFollowList;
        ResponseUserFollowerList _networkFollowerList;
        ResponseUserFollower _networkFollowerNum;

        /// <summary>
        /// Set by SendRequest and cleared by the matching callback. While it is true, Update sends
        /// nothing.
        /// </summary>
        bool _waitResponse;

        public Connect()
        {
            _reserveRequestDatas = new List<RequestData>();
        }

        public ResponseUserFollowList networkFollowList
        {
            get { return _networkFollowList; }
        }

        public ResponseUserFollowerList networkFollowerList
        {
            get { return _networkFollowerList; }
        }

        public ResponseUserFollower networkFollowerNum
        {
            get { return _networkFollowerNum; }
        }

        /// <summary>
        /// Returns true only on a call that sent a request. With FollowList and FollowerNum queued,
        /// the first call sends FollowList, later calls return false until its callback runs, and
        /// the next call sends FollowerNum.
        /// </summary>
        public bool Update()
        {
            if (_reserveRequestDatas.Count == 0) { return false; }

            if (_waitResponse) { return false; }

            SendRequest(_reserveRequestDatas[0]);

            _reserveRequestDatas.RemoveAt(0);

            return true;
        }

        public void Request(RequestData requestData)
        {
            _reserveRequestDatas.Add(requestData);
        }

        public void Request(RequestType requestType)
        {
            RequestData requestData = new RequestData();
            requestData.type = requestType;
            
            Request(requestData);
        }

        public bool IsConnectEnd()
        {
            return _reserveRequestDatas.Count == 0 && !_waitResponse;
        }

        void SendRequest(RequestData requestData)
        {
            _waitResponse = true;

            switch (requestData.type)
            {
                case RequestType.FollowList:
                    {
                        _waitResponse = true;

                        Game.GameNetworkRequestSet.GetFollowList(GetFollowListCallBack, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
                    }
                    break;

                case RequestType.FollowerList:
                    {
                        _waitResponse = true;

                        Network.NetworkCommand.RequestUserFollowerList sendData = new Network.NetworkCommand.RequestUserFollowerList();
                        sendData.startIndex = 0;
                        // Requests only the first 100 followers, starting at index 0.
                        sendData.count = 100;

                        Game.GameNetworkRequestSet.GetFollowerList(GetFollowerListCallback, sendData, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
                    }
                    break;

                case RequestType.FollowerNum:
                    {
                        Game.GameNetworkRequestSet.GetFollowerNum(GetFollowerNumCallback, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
                    }
                    break;
            }
        }

        void GetFollowListCallBack(ResponseUserFollowList followList)
        {
            // Cleared before the null check, so a null reply still lets the next queued request go
            // out.
            _waitResponse = false;

            if(followList == null) { return; }

            _networkFollowList = followList;
        }

        void GetFollowerListCallback(ResponseUserFollowerList followerList)
        {
            _waitResponse = false;

            if (followerList == null) { return; }

            _networkFollowerList = followerList;
        }

        void GetFollowerNumCallback(ResponseUserFollower followerNum)
        {
            _waitResponse = false;

            if (followerNum == null) { return; }

            _networkFollowerNum = followerNum;
        }
    }
}
