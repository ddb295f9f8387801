/*
 * Integer states for a batch. Success is 99, not the next value after 4.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
	public enum sys_batch_state
	{
		PorIniciar = 0,
		EnProceso = 1,
		Pausado = 2,
		Cancelado = 3,
		TerminadoPorError = 4,
		TerminadoConExito = 99
	}
}
