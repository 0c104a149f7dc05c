/*
 * Describes one tab entry by its ItemName, Key, Derivat, Rolle and NukoUser values.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IRegisterkarte
	{
		string ItemName
		{
			get;
			set;
		}
		string Key
		{
			get;
			set;
		}
		short Derivat
		{
			get;
			set;
		}
		int Rolle
		{
			get;
			set;
		}
		short NukoUser
		{
			get;
			set;
		}
	}
}
