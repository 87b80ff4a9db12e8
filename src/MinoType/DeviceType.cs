namespace MinoType {
	//! デバイスの種類
	public enum DeviceType
	{
		/// <summary>
		/// The devices are numbered from 1; 0 is Mobile, any other device.
		/// </summary>
		Mobile=0,
		iOS=1,
		Android,
		
		/// <summary>
		/// Max is 3 here, one past Android, not the number of devices, because numbering starts at
		/// 1.
		/// </summary>
		Max,
	}

}
