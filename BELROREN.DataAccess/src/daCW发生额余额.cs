/*
 * Declares an empty daBase subclass with only a parameterless constructor.
 */
using System.Data.SqlClient;
using Pub.DataAcess ;
using Pub;
namespace BELROREN.DataAccess
{
	/// <summary>
	/// 数据访问类:daCW发生额余额
	/// </summary>
	public class daCW发生额余额:daBase
	{
		public daCW发生额余额()
		{
			
		}
	}
}
