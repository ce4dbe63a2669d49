// The tests may make the store's next purchase succeed; nothing else can.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
