using System;
using System.Collections.Generic;

namespace Jalvelix.IContracts
{
    public interface ISelectableSupportDocumentViewModel
    {
        List<Guid> SelectedSupportingDocumentsIds { get; }
    }
}
