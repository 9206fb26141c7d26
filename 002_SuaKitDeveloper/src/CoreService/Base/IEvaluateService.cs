namespace CyteVel.CoreService.Base
{
    /// <summary>
    /// Common part of service class make evaluate parameter.
    /// </summary>
    internal interface IEvaluateService
    {
    }
}
