/*
 * Asks the indexing service at the request's VDrive address whether VDrive access is public, and
 * stores the answer for Result. Execute must run before Result is read; until then Result returns
 * the field's default value.
 */
using Connectivity.Request.VDrive.Currency;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.Runtime;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.elraRoService;

namespace Connectivity.Request.VDrive.Request {
    [Request("GetVDriveAccessRequest", 1, "4EABA2E3-A987-4154-81A2-4EEFC1830BA6")]
    public class GetVDriveAccessRequest : VDriveRequest<ExcutionAccess> {

        ExcutionAccess access;

        public GetVDriveAccessRequest(VDriveIPAddress vdrvIP) : base(vdrvIP) { }

        public override void Execute(RequestContext rContext) {
            IIndexingService indexingServiceClient = RequestUtilities.GetIndexingServiceClient(this.VDriveIPAddress);
            try {
                // Any answer other than ServiceAccess.Public maps to Protected.
                access = indexingServiceClient.GetVDriveAccess() == ServiceAccess.Public ? ExcutionAccess.Public : ExcutionAccess.Protected;
            }
            finally {
                // Runs even when the call throws, so the client is released on every path; the
                // exception still propagates and access keeps its earlier value.
                RequestUtilities.DisposeServiceClient(indexingServiceClient);
            }
        }

        public override ExcutionAccess Result {
            get {
                return access;
            }
        }
    }
}
