namespace toolmanager.Frontend
{
	/// <summary> Describes the superposition method depending on joint and scale status. </summary>
	public enum SUPERPOS_METHOD
	{
		/// <summary>  No superposition possible, since the joint hasn't a valid scale object. </summary>
		NONE = 0,

		/// <summary>  Superposition automatically at M_START. </summary>
		M_START = 1,

		/// <summary> Superposition automatically at an arbitraty point within sur range. 
		/// The measurement point is caputred automatically. Further captures are not neccessary and not enbaled. </summary>
		M_IST = 2,

		/// <summary> Manual superposition at the beginning of the exemplary, usually 50 degree, range. </summary>
		STEP_BEGIN = 3,

		/// <summary> Manual superposition at the end of the exemplary, usually 110 degree, range. </summary>
		STEP_END = 4
	}
}
