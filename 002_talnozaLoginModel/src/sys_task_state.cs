/*
 * Integer task states that sys_batch_task_log.task_state converts to. Success is 99.
 */
using talnoza.Data.DataModel;
namespace talnoza.Login.Model
{
	public enum sys_task_state
	{
		EnEspera = 0,
		EnEjecucion = 1,
		Cancelado = 2,
		TerminadoPorError = 3,
		TerminadoConExito = 99
	}
}
