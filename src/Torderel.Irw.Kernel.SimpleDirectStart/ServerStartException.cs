using System;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Exception
		/// </summary>
		public class ServerStartException : Exception
		{
				/// <summary>
				/// Exception mit Nachricht
				/// </summary>
				/// <param name="msg"></param>
				public ServerStartException(String msg)
						: base(msg)
				{
				}

				/// <summary>
				/// Exception mit Innerer Exception
				/// </summary>
				/// <param name="msg"></param>
				/// <param name="e"></param>
				public ServerStartException(String msg, Exception e)
						: base(msg, e)
				{
				}
		}
}
