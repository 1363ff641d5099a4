/// <summary>
/// Event argument classes for the global event system. Each reports a fixed id through its Obf_a
/// override: 4, 5, 7 and 6. The two classes that carry data fill it in Init. A boxed int or bool is
/// used as is, and any other type or null becomes 0 or false, so a wrong argument type gives
/// default values instead of an exception.
/// </summary>
public class Obf_pA : GlobalEventArgBase
{
	private int m_iIntValue;

	private bool m_bBoolValue;

	public override int Obf_a => 4;

	public int Obf_A
	{
		get
		{
			return m_iIntValue;
		}
		set
		{
			m_iIntValue = value;
		}
	}

	public bool Obf_b
	{
		get
		{
			return m_bBoolValue;
		}
		set
		{
			m_bBoolValue = value;
		}
	}

	public override void Init<T, T2>(T arg1, T2 arg2)
	{
		Obf_A = (arg1 as int?).GetValueOrDefault();
		Obf_b = (arg2 as bool?).GetValueOrDefault();
	}
}
public class Obf_PA : GlobalEventArgBase
{
	public override int Obf_a => 5;
}
public class Obf_qA : GlobalEventArgBase
{
	public override int Obf_a => 7;
}
public class Obf_QA : GlobalEventArgBase
{
	private int m_iValue;

	public override int Obf_a => 6;

	public int Obf_A
	{
		get
		{
			return m_iValue;
		}
		set
		{
			m_iValue = value;
		}
	}

	public override void Init<T>(T arg1)
	{
		Obf_A = (arg1 as int?).GetValueOrDefault();
	}
}
