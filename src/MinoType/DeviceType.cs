namespace MinoType {
	//! デバイスの種類
	public enum DeviceType
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is not a device.
		/// </summary>
		iOS=1,
		Android,
		
		/// <summary>
		/// Max is 3 here, one past Android, not the number of devices, because numbering starts at
		/// 1.
		/// </summary>
		Max,
	}

}
