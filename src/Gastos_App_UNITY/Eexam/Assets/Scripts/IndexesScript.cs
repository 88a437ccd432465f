/*
 * Converts between a book page and its unit, using fixed blocks of four pages numbered as units 0
 * to 11. getUnitForPage writes its result into GameState.ActiveUserUnit instead of returning it,
 * and getPageForUnit returns a unit's first page. Both branch on GameState.ActiveUserAge, and ages
 * 1 to 6 carry identical tables, so any other age leaves the unit unchanged or yields page 0. For
 * units 0 to 11, getUnitForPage(getPageForUnit(u)) sets u again: unit 3 gives page 12, which is
 * shifted to 13 and maps back to unit 3.
 */
using UnityEngine;

public class IndexesScript : MonoBehaviour 
{
	/// <summary>
	/// Result goes only into GameState.ActiveUserUnit, so callers read it from there after the
	/// call.
	/// </summary>
	public void getUnitForPage(int page)
	{
		// The blocks apply to page + 1. An incoming 3 becomes 4 and falls in unit 1, while
		// incoming 0, 1 and 2 stay in unit 0.
		page = page + 1;
		// The ranges are disjoint, so at most one assignment runs even though the checks are not
		// chained with else. In effect, unit = shifted page / 4 in integer division for shifted
		// pages 0 to 43, capped at 11.
		if (GameState.Instance.ActiveUserAge == 1) 
		{
			if (page >= 0 && page <= 3)
			{
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 4 && page <= 7)
			{
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 8 && page <= 11)
			{
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 12 && page <= 15)
			{
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 16 && page <= 19)
			{
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 20 && page <= 23)
			{
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 24 && page <= 27)
			{
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 28 && page <= 31)
			{
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 32 && page <= 35)
			{
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 36 && page <= 39)
			{
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 40 && page <= 43)
			{
				GameState.Instance.ActiveUserUnit = 10;
			}
			// Open-ended: any shifted page from 44 upward, such as 60, lands in unit 11. A shifted
			// page below 0 matches no range and keeps the previous unit.
			if (page >= 44)
			{
				GameState.Instance.ActiveUserUnit = 11;
			}
		} 
		// Same blocks as age 1: shifted page 21 gives unit 5.
		if (GameState.Instance.ActiveUserAge == 2) 
		{
			if (page >= 0 && page <= 3)
			{
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 4 && page <= 7)
			{
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 8 && page <= 11)
			{
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 12 && page <= 15)
			{
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 16 && page <= 19)
			{
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 20 && page <= 23)
			{
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 24 && page <= 27)
			{
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 28 && page <= 31)
			{
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 32 && page <= 35)
			{
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 36 && page <= 39)
			{
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 40 && page <= 43)
			{
				GameState.Instance.ActiveUserUnit = 10;
			}
			if (page >= 44)
			{
				GameState.Instance.ActiveUserUnit = 11;
			}
		} 
		// Age 3 is the value LoadingSceneScript sets at startup. Same blocks: shifted page 8 gives
		// unit 2.
		if (GameState.Instance.ActiveUserAge == 3) 
		{
			if (page >= 0 && page <= 3)
			{
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 4 && page <= 7)
			{
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 8 && page <= 11)
			{
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 12 && page <= 15)
			{
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 16 && page <= 19)
			{
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 20 && page <= 23)
			{
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 24 && page <= 27)
			{
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 28 && page <= 31)
			{
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 32 && page <= 35)
			{
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 36 && page <= 39)
			{
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 40 && page <= 43)
			{
				GameState.Instance.ActiveUserUnit = 10;
			}
			if (page >= 44)
			{
				GameState.Instance.ActiveUserUnit = 11;
			}
		} 
		// Identical table again: shifted page 39 is the last page of unit 9.
		if (GameState.Instance.ActiveUserAge == 4) 
		{
			if (page >= 0 && page <= 3)
			{
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 4 && page <= 7)
			{
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 8 && page <= 11)
			{
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 12 && page <= 15)
			{
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 16 && page <= 19)
			{
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 20 && page <= 23)
			{
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 24 && page <= 27)
			{
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 28 && page <= 31)
			{
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 32 && page <= 35)
			{
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 36 && page <= 39)
			{
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 40 && page <= 43)
			{
				GameState.Instance.ActiveUserUnit = 10;
			}
			if (page >= 44)
			{
				GameState.Instance.ActiveUserUnit = 11;
			}
		} 
		// Same mapping: shifted page 40 starts unit 10.
		if (GameState.Instance.ActiveUserAge == 5) 
		{
			if (page >= 0 && page <= 3)
			{
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 4 && page <= 7)
			{
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 8 && page <= 11)
			{
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 12 && page <= 15)
			{
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 16 && page <= 19)
			{
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 20 && page <= 23)
			{
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 24 && page <= 27)
			{
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 28 && page <= 31)
			{
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 32 && page <= 35)
			{
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 36 && page <= 39)
			{
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 40 && page <= 43)
			{
				GameState.Instance.ActiveUserUnit = 10;
			}
			if (page >= 44)
			{
				GameState.Instance.ActiveUserUnit = 11;
			}
		} 
		// Last age handled. For any ActiveUserAge outside 1 to 6, none of these blocks runs and
		// ActiveUserUnit is left untouched.
		if (GameState.Instance.ActiveUserAge == 6) 
		{
			if (page >= 0 && page <= 3)
			{
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 4 && page <= 7)
			{
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 8 && page <= 11)
			{
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 12 && page <= 15)
			{
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 16 && page <= 19)
			{
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 20 && page <= 23)
			{
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 24 && page <= 27)
			{
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 28 && page <= 31)
			{
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 32 && page <= 35)
			{
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 36 && page <= 39)
			{
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 40 && page <= 43)
			{
				GameState.Instance.ActiveUserUnit = 10;
			}
			if (page >= 44)
			{
				GameState.Instance.ActiveUserUnit = 11;
			}
		} 
	}

	/// <summary>
	/// Returns 4 × unit, the first page of that unit, for units 0 to 11 and ages 1 to 6. The page
	/// is not shifted, so unit 2 gives 8, not 7.
	/// </summary>
	public int getPageForUnit(int unit)
	{
		if (GameState.Instance.ActiveUserAge == 1) 
		{
			// Every case returns. A unit outside 0 to 11 falls out of the switch, fails the
			// remaining age checks and reaches the final return 0.
			switch(unit) 
			{
			case 0:
				return 0 ;
			case 1:
				return 4;
			case 2:
				return 8;
			case 3:
				return 12;
			case 4:
				return 16;
			case 5:
				return 20;
			case 6:
				return 24;
			case 7:
				return 28;
			case 8:
				return 32;
			case 9:
				return 36;
			case 10:
				return 40;
			case 11:
				return 44;
				
			} 
		}
		// Same table as age 1: unit 7 gives page 28.
		if (GameState.Instance.ActiveUserAge == 2) 
		{
			switch(unit) 
			{
			case 0:
				return 0 ;
			case 1:
				return 4;
			case 2:
				return 8;
			case 3:
				return 12;
			case 4:
				return 16;
			case 5:
				return 20;
			case 6:
				return 24;
			case 7:
				return 28;
			case 8:
				return 32;
			case 9:
				return 36;
			case 10:
				return 40;
			case 11:
				return 44;
				
			} 
		}
		// Same table: unit 11 gives page 44, the first page of the open-ended last block.
		if (GameState.Instance.ActiveUserAge == 3) 
		{
			switch(unit) 
			{
			case 0:
				return 0 ;
			case 1:
				return 4;
			case 2:
				return 8;
			case 3:
				return 12;
			case 4:
				return 16;
			case 5:
				return 20;
			case 6:
				return 24;
			case 7:
				return 28;
			case 8:
				return 32;
			case 9:
				return 36;
			case 10:
				return 40;
			case 11:
				return 44;
				
			} 
		}
		// Same table: unit 5 gives page 20.
		if (GameState.Instance.ActiveUserAge == 4) 
		{
			switch(unit) 
			{
			case 0:
				return 0 ;
			case 1:
				return 4;
			case 2:
				return 8;
			case 3:
				return 12;
			case 4:
				return 16;
			case 5:
				return 20;
			case 6:
				return 24;
			case 7:
				return 28;
			case 8:
				return 32;
			case 9:
				return 36;
			case 10:
				return 40;
			case 11:
				return 44;
				
			} 
		}
		// Same table: unit 9 gives page 36.
		if (GameState.Instance.ActiveUserAge == 5) 
		{
			switch(unit) 
			{
			case 0:
				return 0 ;
			case 1:
				return 4;
			case 2:
				return 8;
			case 3:
				return 12;
			case 4:
				return 16;
			case 5:
				return 20;
			case 6:
				return 24;
			case 7:
				return 28;
			case 8:
				return 32;
			case 9:
				return 36;
			case 10:
				return 40;
			case 11:
				return 44;
				
			} 
		}
		// Same table: unit 1 gives page 4.
		if (GameState.Instance.ActiveUserAge == 6) 
		{
			switch(unit) 
			{
			case 0:
				return 0 ;
			case 1:
				return 4;
			case 2:
				return 8;
			case 3:
				return 12;
			case 4:
				return 16;
			case 5:
				return 20;
			case 6:
				return 24;
			case 7:
				return 28;
			case 8:
				return 32;
			case 9:
				return 36;
			case 10:
				return 40;
			case 11:
				return 44;
				
			} 
		}
		// Shared fallback for unknown ages and units. The caller cannot tell it apart from unit 0,
		// whose first page is also 0.
		return 0;
	}
}
