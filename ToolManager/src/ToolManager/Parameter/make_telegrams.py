#!/usr/bin/env python3
"""Generates Telegrams.xml, the telegram schema DataStruct loads, from the program's own code.

Every struct the code names (addNewStruct, new DataStruct, dataStructsHash[...], getParameter,
dataStructName ==) gets one STRUCT entry; its parameters are the names the code reads from it
(getParameter("STRUCT", "NAME"), getGuiParameter("NAME") on a variable that holds that struct).
Run from this folder:  python3 make_telegrams.py > Telegrams.xml
"""
import collections, os, re, sys
from xml.sax.saxutils import quoteattr

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..')
SKIP = ('Model', 'Render', 'STLViewer', 'View', 'ViewModel', 'Serialization', 'Helpers')  # CNC library
LIT = r'"([A-Z][A-Za-z0-9_]*)'

# Variables whose struct shows only through the page they belong to.
VARIABLES = {
    ('StepPage', 'step'): 'PROGSTEP', ('RENRILOR/StepPage', 'step'): 'PROGRAM_STEP_PRIV',
    ('ChainPage', 'chain'): 'CHAIN', ('programpage', 'program'): 'PROGFLOW',
    ('IXLELIN/ProgramPage', 'program'): 'PROGFLOW', ('RENRILOR/ProgramPage', 'program'): 'PROGRAM_SELECT_PRIV',
    ('RENRILOR/ProgramPage', 'measure'): 'MEASURE_DATA_PRIV', ('RENRILOR/ProgramPage', 'windowB'): 'WINDOWB_PRIV',
    ('ComThread', 'rawElement2Steps'): 'CHARTSTEP', ('ComThread', 'addElement'): 'CHART', ('ComThread', 'element'): 'CHART',
    ('Chart', 'stepsList'): 'CHARTSTEP', ('Chart', 'dataStruct'): 'CHART', ('ExcelFunctions', 'dataStruct'): 'CHART',
    ('CSVFunctions', 'dataStruct'): 'CHART', ('ChartMaths', 'dataStruct'): 'CHART',
    ('MeasureWindowPage', 'dataStruct'): 'PROGSTEP', ('ChartWrapperMV3', 'dataStruct'): 'GRAPH_MV3',
}
# Names the code builds in loops: struct -> [(name, bitfield or None)]
def numbered(fmt, n, field=None, per=16):
    return [(fmt % i, (field % (i // per)) if field else None) for i in range(n)]
DYNAMIC = {
    'PROGRECORD': numbered('PROGRAM_%d', 100, 'PROGRAMS_%d') + [('PROGRAMS_7', 'PROGRAMS_7')],
    'SCANRECORD': numbered('BARCODE_%d', 100, 'BARCODES_%d') + [('BARCODES_7', 'BARCODES_7')],
    'CHAINRECORD': numbered('CHAIN_%d', 10, 'CHAINS_%d') + [('CHAINS_%d' % i, 'CHAINS_%d' % i) for i in range(1, 8)],
    'PROGFLOW': [('STEP%d_PRESENT%s' % (k, s), None) for k in range(6) for s in ('', '1')],
    'TOOLSETUP': [(p % j, 'BITFIELD_' + p % j) for p in ('PERIOD_%d', 'DURATION_%d') for j in range(10)],
    'LEDSETUP': [('SLOT_%d_%d' % (j, k), None) for j in range(10) for k in range(10)],
    'SENSOR': numbered('VALUE_%d', 100),
    'DATE': [(n, None) for n in ('YEAR', 'MONTH', 'DAY', 'HOUR', 'MINUTE', 'SECOND')],
}
# Read requests that carry data: the lock request names the box and lock/unlock (LockDialog, MainFrame).
# ComThread reads a GRAPH_PRIV answer as 7 fields followed by 68 tab-separated values.
FIELD_COUNT = {'GRAPH_PRIV': 68}
REQUEST_DATA = {'ETC_LOCK': ['COMMAND_PARAM', 'BOX_NUMBER']}
HEADER = ['HEADER_TG_VERSION', 'HEADER_TOOL_SN', 'HEADER_TG_NUMBER']
COMMON = ['HEADER_READ_REQUEST_COMMAND', 'HEADER_READ_RESPONSE_COMMAND', 'HEADER_WRITE_REQUEST_COMMAND',
          'HEADER_WRITE_RESPONSE_COMMAND', 'HEADER_STATUS', 'READ_PRIORITY', 'WRITE_PRIORITY',
          'OPT_PROG_NUMBER', 'OPT_STEP_NUMBER', 'OPT_RESERVE0'] + HEADER
STRINGS = re.compile(r'(NAME|TEXT|VERSION|SSID|PASSWORD|PASSPHRASE|USER|_IP|IP_|MAC|_SN$|^SN_|SERIAL|COMMENT|'
                     r'COMMAND|^DATA$|CERT|KEY|DOMAIN|IDENTITY|BARCODE_STRING|STRING|ID$)')

def sources():
    for d, _, fs in os.walk(ROOT):
        if os.path.relpath(d, ROOT).split(os.sep)[0] in SKIP:
            continue
        for f in sorted(fs):
            if f.endswith('.cs'):
                p = os.path.join(d, f)
                yield os.path.relpath(p, ROOT).replace(os.sep, '/'), open(p, encoding='utf-8', errors='replace').read()

structs, params, numeric, strings, bits = set(), collections.defaultdict(list), set(), set(), set()
def add(s, p):
    if p not in params[s]:
        params[s].append(p)
STRUCT_USE = r'(?:addNewStruct|new DataStruct|dataStructsHash\[|getParameter|dataStructName\s*[!=]=)\s*\(?\s*' + LIT
for path, t in sources():
    structs.update(m.group(1) for m in re.finditer(STRUCT_USE, t))
for path, t in sources():
    fallback = None
    for m in re.finditer(STRUCT_USE, t):
        fallback = fallback or m.group(1)
    for m in re.finditer(r'getParameter\(\s*(?:"([A-Za-z0-9_]+)[^,]*|(?:toolmanager\.Parameter\.)?GROUP\.([A-Z0-9_]+))\s*,\s*"([A-Za-z0-9_.]+)"\s*\)', t):
        add(m.group(1) or m.group(2), m.group(3))
    for m in re.finditer(r'dataStructsHash\[\s*' + LIT + r'[^\]]*\]\s*\)\s*\.getGuiParameter\(\s*"([A-Za-z0-9_.]+)"\s*\)', t):
        add(m.group(1), m.group(2))
    for m in re.finditer(r'([A-Za-z_][A-Za-z0-9_.]*)(?:\[[^\]]*\])?\s*\.getGuiParameter\(\s*"([A-Za-z0-9_.]+)"\s*\)', t):
        var, p = m.group(1).split('.')[-1], m.group(2)
        best, where = None, -1
        assigned = [a for a in re.finditer(r'\b' + re.escape(var) + r'\s*=\s*[^;]*?' + LIT + r'[:"]', t) if a.group(1) in structs]
        for a in assigned:
            if a.start() < m.start():
                best, where = a.group(1), a.start()
            elif best is None:
                best = a.group(1)
        # inside a switch on the block name: the nearest case "NAME": above the use
        for c in re.finditer(r'case\s+"([A-Z][A-Z0-9_]*)"\s*:', t[max(0, where, m.start() - 1500):m.start()]):
            if c.group(1) in structs:
                best = c.group(1)
        for (where, v), s in VARIABLES.items():
            if v == var and re.search(r'(^|/)' + where + r'[.0-9]', path):
                best = s
        # Chart.Reading/Chart.EventHandlers hand calcDiagramRivet the GRAPH_PRIV block of a rivet tool
        if path.endswith('/ChartMaths.cs') and var == 'dataStruct' and m.start() < t.find('calcDiagramNutrunner('):
            best = 'GRAPH_PRIV'
        # ComThread's GRAPH_PRIV branch reads the answer of that block
        if path.endswith('/ComThread.cs') and var == 'addElement' and t.find('(element.dataStructName == "GRAPH_PRIV")') < m.start() < t.find('//Fall GRAPH beim MV3'):
            add('GRAPH_PRIV', p)
        if best or fallback:
            add(best or fallback, p)
    for m in re.finditer(r'"([A-Za-z0-9_.]+)"\s*\)\s*\.(numberValue|realValue)', t):
        numeric.add(m.group(1))
    for m in re.finditer(r'"([A-Za-z0-9_.]+)"\s*\)\s*\.(?:textValue|telegramValue)\s*=\s*"([^"]*)"', t):
        if not re.fullmatch(r'-?[0-9.]+', m.group(2)):
            strings.add(m.group(1))
    for m in re.finditer(r'\(ToolBitParameter\)[^;]*?getParameter\(\s*"([A-Z0-9_]+)"\s*,\s*"([A-Z0-9_]+)"\s*\)', t):
        bits.add((m.group(1), m.group(2)))
for s in params:
    structs.add(s)
structs = sorted(x for x in structs if x not in ('???',))

def kind(name):
    if name in strings or (STRINGS.search(name) and name not in numeric):
        return 'string'
    return 'number'

# Wlan.Encrypt_Click replaces these by "§" + the hex of their AES-encrypted padded telegram value
# (2 * length + 1 characters), which only ToolStringEncryptedParameter accepts.
ENCRYPTED = {'SSID': 32, 'WPA_KEY': 64}

def param(name, indent='    '):
    if name in ENCRYPTED:
        return '%s<PARAM name=%s type="encrypted" length="%d" default="" />' % (indent, quoteattr(name), ENCRYPTED[name])
    if name in COMMON and ('COMMAND' in name or name in ('HEADER_STATUS', 'HEADER_TOOL_SN')):
        return '%s<PARAM name=%s type="trimmed" length="32" default="" />' % (indent, quoteattr(name))
    if kind(name) == 'string':
        return '%s<PARAM name=%s type="string" length="32" default="" />' % (indent, quoteattr(name))
    return '%s<PARAM name=%s type="number" min="0" max="2147483647" dec="0" default="0" />' % (indent, quoteattr(name))

out = ['<?xml version="1.0" encoding="utf-8"?>',
       '<!-- Telegram schema: generated by make_telegrams.py from the names the program uses. A telegram is its',
       '     field values, each followed by ";", then CRC-16 (0x8408) as 4 hex digits and ";\\r\\n" (cp1252).',
       '     Every STRUCT gets the COMMON parameters; the commands are R<name> (read), A<name> (read answer),',
       '     W<name> (write) and ASAL (write answer). -->',
       '<TELEGRAMS>', '  <COMMON>']
out += [param(p) for p in COMMON]
out += ['  </COMMON>']
for s in structs:
    names, fields = [], collections.OrderedDict()
    for p in params.get(s, []) + [n for n, _ in DYNAMIC.get(s, [])]:
        if p in COMMON or p in names:
            continue
        names.append(p)
    names += ['RESERVE_%s_%d' % (s, i) for i in range(FIELD_COUNT.get(s, 0) - len(names))]
    dyn = dict(DYNAMIC.get(s, []))
    for p in list(names):
        if (s, p) in bits and not dyn.get(p):
            dyn[p] = 'BITFIELD_' + p
    body, order = [], []
    for p in names:
        field = dyn.get(p)
        if field and field != p:
            if field not in fields:
                fields[field] = []
                order.append(field)
            fields[field].append(p)
        elif field == p:
            if p not in fields:
                fields[p] = []
                order.append(p)
        else:
            order.append(p)
    for p in order:
        if p in fields:
            body.append('    <BITFIELD name=%s>' % quoteattr(p))
            body += ['      <BIT name=%s width="%d" />' % (quoteattr(b), 16 if b.startswith(('PERIOD_', 'DURATION_')) else 1) for b in fields[p]]
            body.append('    </BITFIELD>')
        else:
            body.append(param(p))
    data = ';'.join(order)
    out.append('  <STRUCT name=%s read="R%s" answer="A%s" write="W%s" written="ASAL">' % (quoteattr(s), s, s, s))
    out += body
    out.append('    <READ_REQUEST>HEADER_READ_REQUEST_COMMAND;%s;OPT_PROG_NUMBER;OPT_STEP_NUMBER%s</READ_REQUEST>' % (';'.join(HEADER), ''.join(';' + f for f in REQUEST_DATA.get(s, []))))
    out.append('    <READ_RESPONSE>HEADER_READ_RESPONSE_COMMAND;%s;HEADER_STATUS;OPT_PROG_NUMBER;OPT_STEP_NUMBER%s</READ_RESPONSE>' % (';'.join(HEADER), ';' + data if data else ''))
    out.append('    <WRITE_REQUEST>HEADER_WRITE_REQUEST_COMMAND;%s;OPT_PROG_NUMBER;OPT_STEP_NUMBER%s</WRITE_REQUEST>' % (';'.join(HEADER), ';' + data if data else ''))
    out.append('  </STRUCT>')
out.append('</TELEGRAMS>')
sys.stdout.write('\n'.join(out) + '\n')
sys.stderr.write('%d structs, %d parameters\n' % (len(structs), sum(len(params.get(s, [])) for s in structs)))
