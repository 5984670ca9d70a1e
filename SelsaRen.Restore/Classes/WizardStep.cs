/*
 * Lists the restore wizard's steps in order, starting from zero.
 */
namespace SelsaRen.Restore.Classes
{
	public enum WizardStep
	{
		Login = 0,
		ChooseBackupSources,
		PointInTime
	}
}
