/// <summary>
/// Packs up to 31 booleans into one int, bit i holding index i, so a set of flags can be stored as
/// a single integer and restored with LoadInt or FromInt. The boolean-array helpers copy between
/// arrays and bits, padding missing source entries with false and skipping destination slots past
/// the array end.
/// </summary>
public class BitwiseFlag
{
	private const int CAPACITY = 31;
	
	private int flags = 0;
	
	public static BitwiseFlag FromBooleanArray(bool[] arr, int start)
	{
		BitwiseFlag flag = new BitwiseFlag();
		for(int i=0;i<CAPACITY;i++)
		{
			if(i+start<arr.Length)
				flag[i] = arr[i+start];
			else
				flag[i] = false;
		}
		return flag;
	}
	
	public static BitwiseFlag FromInt(int value)
	{
		BitwiseFlag flag = new BitwiseFlag();
		flag.LoadInt(value);
		return flag;
	}
	
	public bool this[int index]
	{
		get
		{
			return (flags & PowTwo(index)) == 0 ? false : true;
		}
		set
		{
			if(value)
			{
				flags |= PowTwo(index);
			}
			else
			{
				flags &= int.MaxValue-PowTwo(index);
			}
		}
	}
	
	public bool[] ToBooleanArray()
	{
		bool[] bArr = new bool[CAPACITY];
		for(int i=0;i<CAPACITY;i++)
			bArr[i] = this[i];
		return bArr;
	}
	
	public void ToBooleanArray(bool[] array, int start)
	{
		for(int i=0;i<CAPACITY;i++)
			if(start+i<array.Length)
				array[start+i] = this[i];
	}
	
	public void ToBooleanArray(bool[] array, int start, int finish)
	{
		for(int i=0;i<CAPACITY && start+i<finish;i++)
			if(start+i<array.Length)
				array[start+i] = this[i];
	}
	
	public int ToInt()
	{
		return flags;
	}
	
	public void LoadInt(int value)
	{
		flags = value;
	}
	
	/// <summary>
	/// Computes 2 to the power p by repeated doubling, e.g. p=3 gives 8.
	/// </summary>
	private int PowTwo(int p)
	{
		int val = 1;
		for(int i=0;i<p;i++)
			val*=2;
		return val;
	}
	
	public override string ToString ()
	{
		return "BitwiseFlag";
	}
}
