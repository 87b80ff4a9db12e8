/*
 * Merit kinds of a monument, numbered from 0; Max counts them.
 */
namespace MinoType
{
    public enum MonumentMeritType
    {
		Merit = 0,//メリット
		Demerit,//デメリット
		
		Max
    }
}
