namespace SollaDor.UI.Handle { }
namespace SollaDor.UI.Enum { }
namespace SollaDor.UI.Class { }
namespace SollaDor.Manage.Cut { }
namespace SollaDor.Manage.Group { }
