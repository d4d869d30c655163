/*
 * Value type pairing a three-digit number with a branch number, giving display text, value
 * equality and an ordering by number first and then branch. A branch number of zero or less counts
 * as having none.
 */
using System;

namespace daldenia.PSXDTV.DTV
{
	/// <summary>
	/// 3桁番号を扱うクラス
	/// </summary>
	internal struct ThreeDigitNumber : IEquatable<ThreeDigitNumber>, IComparable<ThreeDigitNumber>
	{
		/// <summary>
		/// 3桁番号
		/// </summary>
		public int Value;
		
		/// <summary>
		/// 枝番
		/// </summary>
		public int BranchNumber;

		public ThreeDigitNumber(int value, int branchNumber)
		{
			this.Value = value;
			this.BranchNumber = branchNumber;
		}

		/// <summary>
		/// 枝番があるか取得します。
		/// </summary>
		public bool HasBranchNumber
		{
			get { return BranchNumber > 0; }
		}

		/// <summary>
		/// 文字列としての番号を取得します。
		/// </summary>
		public override string ToString()
		{
			// E.g. Value 5 with branch 2 gives "005/2", and with branch 0 gives "005".
			if (HasBranchNumber)
				return string.Format("{0:D3}/{1}", Value, BranchNumber);
			else
				return string.Format("{0:D3}", Value);
		}

		public bool Equals(ThreeDigitNumber other)
		{
			return this.Value == other.Value && this.BranchNumber == other.BranchNumber;
		}

		/// <summary>
		/// Orders by Value first and by BranchNumber only when the Values are equal; e.g. (101,0)
		/// &lt; (101,1) &lt; (102,0).
		/// </summary>
		public int CompareTo(ThreeDigitNumber other)
		{
			if (this.Value == other.Value)
				return this.BranchNumber - other.BranchNumber;
			else
				return this.Value - other.Value;
		}

		public static bool operator ==(ThreeDigitNumber lhs, ThreeDigitNumber rhs)
		{
			return lhs.Equals(rhs);
		}

		public static bool operator !=(ThreeDigitNumber lhs, ThreeDigitNumber rhs)
		{
			return !lhs.Equals(rhs);
		}

		public override bool Equals(Object obj)
		{
			return (obj is ThreeDigitNumber) && this.Equals((ThreeDigitNumber)obj);
		}

		public override int GetHashCode()
		{
			// Value fills the upper bits and the low 16 bits of BranchNumber fill the lower; e.g.
			// (101,2) gives 6619136 | 2 = 6619138.
			return (this.Value << 16) | (ushort)this.BranchNumber;
		}
	}
}
