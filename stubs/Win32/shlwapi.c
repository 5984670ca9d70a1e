/* Stand-in for the Windows shell library (shlwapi.dll) on Linux: PathIsNetworkPath.
   A UNC path (\\server\share\...) is a network path; Linux has no mapped drive letters. */
int PathIsNetworkPath(const char *path)
{
    return path != 0 && path[0] == '\\' && path[1] == '\\';
}
