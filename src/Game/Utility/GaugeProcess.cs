/*
 * Moves a gauge value toward a target each frame, using a step equal to a fraction of the
 * remaining distance, clamped between a minimum and a maximum and scaled for frame time against 60
 * fps. It only ever rises toward the target and never overshoots it.
 */
using UnityEngine;


namespace Game.Utility
{
    class GaugeProcess
    {
        public GaugeProcess()
        {
        }
        public void  SetParamater(
			float accele,		// 1ﾌﾚｰﾑで進むﾊﾟｰｾﾝﾃｰｼﾞ
			float speedMax,		// 1ﾌﾚｰﾑで進む最大ﾊﾟｰｾﾝﾃｰｼﾞ
			float speedMin		// 1ﾌﾚｰﾑで進む最小ﾊﾟｰｾﾝﾃｰｼﾞ
		)
		{
			_accele = accele;
			_speedMax = speedMax;
			_speedMin = speedMin;
		}
		// 目標値設定
		public void  SetTarget(
			float target
		)
		{
			_target = target;
		}
		// 現在値取得
		public float  GetNow()
		{
			return _now;
		}
		// 更新
		public void  Update()
		{
			// A target at or below the current value leaves it unchanged, because the value never
			// decreases.
			if( _now >= _target )
			{
				return;
			}
			// With now 0, target 10 and accele 0.5, the raw step is 5, which is clamped to
			// speedMax 2.
			float sa = (_target - _now) * _accele;
			if( sa > _speedMax )
			{
				sa = _speedMax;
			}
			if( sa < _speedMin )
			{
				sa = _speedMin;
			}
			// At 30 fps, deltaTime is 1/30, so the step doubles; at 60 fps it is unchanged.
			sa *= UnityEngine.Time.deltaTime / (1.0f/60.0f);
			_now += sa;
			if( _now > _target )
			{
				_now = _target;
			}
		}
		
		private float _now;
		private float _target;
		private float _accele = 0.5f;
		private float _speedMax = 2.0f;
		private float _speedMin = 0.1f;
    }
}
