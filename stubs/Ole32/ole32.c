/*
 * Stand-in for Windows' ole32 under Mono (see README): 004's MessageFilter registers its OLE message filter
 * through CoRegisterMessageFilter. Office here is the in-process stand-in (stubs/Office), so no call crosses
 * apartments and nothing would ever be handed to the filter: registering succeeds and no earlier filter is
 * handed back. Built as libOle32.so beside the tests and OfficeHost (Directory.Build.props).
 */
int CoRegisterMessageFilter(void *newFilter, void **oldFilter)
{
    if (oldFilter)
        *oldFilter = 0;
    return 0;
}
