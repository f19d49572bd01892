// Stand-in for the Windows service control manager (System.ServiceProcess.ServiceController), which
// Mono does not implement on Linux: the service starts stopped and only changes when started or stopped.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        ServiceControllerStatus estado = ServiceControllerStatus.Stopped;

        public string ServiceName { get; set; }

        public ServiceControllerStatus Status
        {
            get { return estado; }
        }

        public void Refresh()
        {
        }

        public void Start()
        {
            if (estado == ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException(string.Format("Cannot start service {0}: it is already running.", ServiceName));
            }
            estado = ServiceControllerStatus.Running;
        }

        public void Stop()
        {
            if (estado == ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException(string.Format("Cannot stop service {0}: it is not running.", ServiceName));
            }
            estado = ServiceControllerStatus.Stopped;
        }
    }
}
