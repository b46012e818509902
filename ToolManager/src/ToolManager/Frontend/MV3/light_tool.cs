namespace toolmanager.Frontend.MV3
{
	/// <summary> Facet for the different enum flags. </summary>
	public enum MULTIMETER_TYPE : byte
	{
		/// <summary> Uni-T Multirnmeter UT-803. </summary>
		UT803 = 0x00,

		/// <summary> Uni-T Multirnmeter UT-804. </summary>
		UT804 = 0x01
	}

	/// <summary> Set of vailable MV3 load-modes.<br/> A this-syntaxed flag means analog, <br/> an 'L' means lin and load_cell, <br/> 'A' means angle, <br/> three-paired hex numbers like 'M0' mean level numbers, <br/> other than two-paired hex numbers mean state numbers. </summary>
	public enum LOAD_STATE : byte
	{
		/// <summary> Analog prebreak sense. </summary>
		AS0 = 0x00,
		
		/// <summary> Analog current sense. </summary>
		AS1 = 0x01,

		/// <summary> Analog torque feedback. </summary>
		AS2 = 0x02,

		/// <summary> Analog angle feedback. </summary>
		AS3 = 0x03,

		/// <summary> Analog angle control. </summary>
		AS4 = 0x04,

		/// <summary> Analog hardware. </summary>
		AS5 = 0x05,

		/// <summary> Analog measure level 0 - no torque. </summary>
		AM0 = 0x06,

		/// <summary> Analog measure level 1 - 25% for M-START, 5% aditional U-START.  </summary>
		AM1 = 0x07,

		/// <summary> Analog measure level 2 - 40% for M-START, 10% aditional U-START. </summary>
		AM2 = 0x08,

		/// <summary> Analog measure level 3 - 55% for M-START, 15% aditional U-START. </summary>
		AM3 = 0x09,

		/// <summary> Analog measure level 4 - 70% for M-START, 20% aditional U-START. </summary>
		AM4 = 0x0A,

		/// <summary> Analog measure level 5 - 85% for M-START, 25% aditional U-START. </summary>
		AM5 = 0x0B,

		/// <summary> Analog measure level 6 - maximum torque. </summary>
		AM6 = 0x0C,

		/// <summary> Analog measure level 7 - special case for 60ETS-I. </summary>
		AM7 = 0x0D,

		/// <summary> Angle or Time stop level 0 - no angle stop. </summary>
		SS0 = 0x0E,

		/// <summary> Angle or Time stop level 1 - 60˚ angle stop. </summary>
		SS1 = 0x0F,

		/// <summary> Angle or Time stop level 2 - 90˚ angle stop. </summary>
		SS2 = 0x10,

		/// <summary> Angle or Time stop level 3 - 120˚ angle stop. </summary>
		SS3 = 0x11,

		/// <summary> Angle or Time stop level 4 - 180˚ angle stop. </summary>
		SS4 = 0x12,

		/// <summary> SS5 - 360˚ angle stop. </summary>
		SS5 = 0x13,

		/// <summary> Lin- and load-cell-hold level 0 - no loss angle. </summary>
		LA0 = 0x14,

		/// <summary> Lin- and load-cell-hold level 1 - loss angle 3.6˚. </summary>
		LA1 = 0x15,

		/// <summary> Angle synthesis technology. </summary>
		AST = 0x16,

		/// <summary> Wait before angle. </summary>
		WBA = 0x17,

		/// <summary> Apply before angle. </summary>
		ABA = 0x18,

		/// <summary> Not operational load-mode. </summary>
		NOP = 0x19,

		/// <summary> Wait for answer. </summary>
		WAIT_FOR_ANSWER = 0x1A,

		/// <summary> Reserved for further lvl. </summary>
		RESERVE = 0x1B
	}
}
