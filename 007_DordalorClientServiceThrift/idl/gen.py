#!/usr/bin/env python3
"""Writes the C# of Client.Service.thrift into ../src/Generated, one file per type or service, in
the form of the generated files already there. Run: python3 gen.py (from this folder).
An enum declared without a body takes its members from the client's enum of the same name in
002_DordalorClient/src, since EnumConverter maps the two by member name."""
import os, re, sys

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, '..', 'src', 'Generated')
CLIENT = os.path.join(HERE, '..', '..', '002_DordalorClient', 'src')
NS = 'Dordalor.Client.Service.Thrift.Generated'
P = ''

BASE = {'bool': ('bool', 'Bool', 'Bool'), 'byte': ('sbyte', 'Byte', 'Byte'), 'i16': ('short', 'I16', 'I16'),
        'i32': ('int', 'I32', 'I32'), 'i64': ('long', 'I64', 'I64'), 'double': ('double', 'Double', 'Double'),
        'string': ('string', 'String', 'String'), 'binary': ('byte[]', 'String', 'Binary')}

enums, structs, services, known = {}, {}, {}, {}


def strip_comments(s):
    s = re.sub(r'/\*.*?\*/', '', s, flags=re.S)
    return re.sub(r'(#|//)[^\n]*', '', s)


def split_top(s, sep=','):
    parts, depth, cur = [], 0, ''
    for ch in s:
        if ch in '<(':
            depth += 1
        elif ch in '>)':
            depth -= 1
        if ch == sep and depth == 0:
            parts.append(cur)
            cur = ''
        else:
            cur += ch
    if cur.strip():
        parts.append(cur)
    return [p.strip() for p in parts if p.strip()]


def parse_fields(body):
    fields = []
    for f in split_top(body.replace(';', ',')):
        m = re.match(r'(\d+)\s*:\s*(required\s+|optional\s+)?(.+?)\s+(\w+)$', f.strip(), re.S)
        if not m:
            sys.exit('bad field: ' + f)
        fields.append((int(m.group(1)), re.sub(r'\s+', '', m.group(3)), m.group(4), bool(m.group(2) and 'required' in m.group(2))))
    return fields


def client_enum(name):
    for root, _, files in os.walk(CLIENT):
        for fn in files:
            if fn.endswith('.cs'):
                text = open(os.path.join(root, fn), encoding='utf-8-sig').read()
                m = re.search(r'\benum\s+' + name + r'\b[^{]*\{(.*?)\}', text, re.S)
                if m:
                    members, value = [], -1
                    for part in strip_comments(m.group(1)).split(','):
                        part = re.sub(r'\[[^\]]*\]', '', part).strip()
                        if not part:
                            continue
                        mm = re.match(r'(\w+)\s*(=\s*(.+))?$', part, re.S)
                        expr = mm.group(3)
                        if expr is None:
                            value += 1
                        else:
                            expr = expr.strip()
                            for prev, v in members:
                                expr = re.sub(r'\b' + prev + r'\b', str(v), expr)
                            value = int(eval(expr.replace('L', '')))
                        members.append((mm.group(1), value))
                    return members
    sys.exit('no client enum ' + name)


def parse(text):
    text = strip_comments(text)
    for m in re.finditer(r'\b(extern\s+)?(enum|struct|exception|service)\s+(\w+)\s*(\{(.*?)\})?', text, re.S):
        ext, kind, name, body = m.group(1), m.group(2), m.group(3), m.group(5)
        if kind == 'enum':
            known[name] = 'enum'
            if ext:
                continue
            if body is None:
                enums[name] = client_enum(name)
            else:
                members, value = [], -1
                for part in split_top(body):
                    mm = re.match(r'(\w+)\s*(=\s*(-?\d+))?$', part)
                    value = int(mm.group(3)) if mm.group(3) else value + 1
                    members.append((mm.group(1), value))
                enums[name] = members
        elif kind in ('struct', 'exception'):
            known[name] = 'struct'
            if not ext:
                structs[name] = (kind, parse_fields(body or ''))
        else:
            methods = []
            for line in split_top(body, ';'):
                mm = re.match(r'(oneway\s+)?(\S+)\s+(\w+)\s*\((.*?)\)\s*(throws\s*\((.*)\))?$', line.strip(), re.S)
                if not mm:
                    sys.exit('bad method: ' + line)
                methods.append((mm.group(3), re.sub(r'\s+', '', mm.group(2)), parse_fields(mm.group(4)),
                                parse_fields(mm.group(6)) if mm.group(6) else None))
            services[name] = methods


def cs(t):
    if t in BASE:
        return BASE[t][0]
    m = re.match(r'(list|set)<(.+)>$', t)
    if m:
        return ('List<%s>' if m.group(1) == 'list' else 'THashSet<%s>') % cs(m.group(2))
    m = re.match(r'map<(.+)>$', t)
    if m:
        k, v = split_top(m.group(1))
        return 'Dictionary<%s, %s>' % (cs(k), cs(v))
    if t not in known:
        sys.exit('unknown type ' + t)
    return t


def ttype(t):
    if t in BASE:
        return BASE[t][1]
    m = re.match(r'(list|set|map)<', t)
    if m:
        return {'list': 'List', 'set': 'Set', 'map': 'Map'}[m.group(1)]
    return 'I32' if known[t] == 'enum' else 'Struct'


def is_value(t):
    return t in BASE and t not in ('string', 'binary') or known.get(t) == 'enum'


class W:
    def __init__(self):
        self.lines, self.n, self.tmp = [], 0, 0

    def __call__(self, s=''):
        self.lines.append(('  ' * self.n + s) if s else '')

    def block(self, head):
        self(head)
        self('{')
        self.n += 1

    def end(self, tail=''):
        self.n -= 1
        self('}' + tail)

    def var(self, p):
        self.tmp += 1
        return '_%s%d' % (p, self.tmp)


def read_value(w, t, target):
    if t in BASE:
        w('%s = iprot.Read%s();' % (target, BASE[t][2]))
    elif known.get(t) == 'enum':
        w('%s = (%s)iprot.ReadI32();' % (target, t))
    elif known.get(t) == 'struct':
        w('%s = new %s();' % (target, t))
        w('%s.Read(iprot);' % target)
    else:
        kind = re.match(r'(list|set|map)<(.+)>$', t)
        w('%s = new %s();' % (target, cs(t)))
        w('{')
        w.n += 1
        h = w.var(kind.group(1))
        i = w.var('i')
        w('%sT%s %s = iprot.Read%sBegin();' % (P, kind.group(1).capitalize(), h, kind.group(1).capitalize()))
        w.block('for(int %s = 0; %s < %s.Count; ++%s)' % (i, i, h, i))
        if kind.group(1) == 'map':
            kt, vt = split_top(kind.group(2))
            k, v = w.var('key'), w.var('val')
            w('%s %s;' % (cs(kt), k))
            w('%s %s;' % (cs(vt), v))
            read_value(w, kt, k)
            read_value(w, vt, v)
            w('%s[%s] = %s;' % (target, k, v))
        else:
            e = w.var('elem')
            w('%s %s;' % (cs(kind.group(2)), e))
            read_value(w, kind.group(2), e)
            w('%s.Add(%s);' % (target, e))
        w.end()
        w('iprot.Read%sEnd();' % kind.group(1).capitalize())
        w.n -= 1
        w('}')


def write_value(w, t, value):
    if t in BASE:
        w('oprot.Write%s(%s);' % (BASE[t][2], value))
    elif known.get(t) == 'enum':
        w('oprot.WriteI32((int)%s);' % value)
    elif known.get(t) == 'struct':
        w('%s.Write(oprot);' % value)
    else:
        kind = re.match(r'(list|set|map)<(.+)>$', t)
        w('{')
        w.n += 1
        if kind.group(1) == 'map':
            kt, vt = split_top(kind.group(2))
            w('oprot.WriteMapBegin(new %sTMap(%sTType.%s, %sTType.%s, %s.Count));' % (P, P, ttype(kt), P, ttype(vt), value))
            it = w.var('iter')
            w.block('foreach (%s %s in %s.Keys)' % (cs(kt), it, value))
            write_value(w, kt, it)
            write_value(w, vt, '%s[%s]' % (value, it))
            w.end()
            w('oprot.WriteMapEnd();')
        else:
            c = kind.group(1).capitalize()
            w('oprot.Write%sBegin(new %sT%s(%sTType.%s, %s.Count));' % (c, P, c, P, ttype(kind.group(2)), value))
            it = w.var('iter')
            w.block('foreach (%s %s in %s)' % (cs(kind.group(2)), it, value))
            write_value(w, kind.group(2), it)
            w.end()
            w('oprot.Write%sEnd();' % c)
        w.n -= 1
        w('}')


def prop(name):
    return name[0].upper() + name[1:]


def struct_body(w, name, kind, fields, result=False, throws=False, tostring=True):
    """The members of a struct, an exception, or a method's args/result class."""
    for fid, t, fname, _ in fields:
        p = prop(fname)
        w('private %s _%s;' % (cs(t), p))
    w()
    for fid, t, fname, _ in fields:
        p = prop(fname)
        hide = 'new ' if kind == 'exception' and p in ('Message', 'Source', 'Data', 'HelpLink') else ''
        w.block('public %s%s %s' % (hide, cs(t), p))
        w('get')
        w('{')
        w('  return _%s;' % p)
        w('}')
        w('set')
        w('{')
        w('  __isset.%s = true;' % fname)
        w('  this._%s = value;' % p)
        w('}')
        w.end()
        w()
    w()
    w('[System.Serializable]')
    w.block('public struct Isset')
    for _, _, fname, _ in fields:
        w('public bool %s;' % fname)
    w.end()
    w('public Isset __isset;')
    if throws:
        w('public global::Thrift.TException Exception;')
    w()
    w('public %s() {' % name)
    w('}')
    required = [f for f in fields if f[3]]
    if required:
        w()
        w('public %s(%s) : this() {' % (name, ', '.join('%s %s' % (cs(t), fname[0].lower() + fname[1:]) for _, t, fname, _ in required)))
        for _, t, fname, _ in required:
            w('  this.%s = %s;' % (prop(fname), fname[0].lower() + fname[1:]))
        w('}')
    w()
    w.block('public void Read (%sTProtocol iprot)' % P)
    w('iprot.IncrementRecursionDepth();')
    w.block('try')
    w('%sTField field;' % P)
    w('iprot.ReadStructBegin();')
    w.block('while (true)')
    w('field = iprot.ReadFieldBegin();')
    w('if (field.Type == %sTType.Stop) {' % P)
    w('  break;')
    w('}')
    w.block('switch (field.ID)')
    for fid, t, fname, _ in fields:
        w('case %d:' % fid)
        w.n += 1
        w('if (field.Type == %sTType.%s) {' % (P, ttype(t)))
        w.n += 1
        read_value(w, t, prop(fname))
        w.n -= 1
        w('} else { ')
        w('  %sTProtocolUtil.Skip(iprot, field.Type);' % P)
        w('}')
        w('break;')
        w.n -= 1
    w('default: ')
    if throws:
        w('  if (!Throws.Read(iprot, field, ref Exception)) {')
        w('    %sTProtocolUtil.Skip(iprot, field.Type);' % P)
        w('  }')
    else:
        w('  %sTProtocolUtil.Skip(iprot, field.Type);' % P)
    w('  break;')
    w.end()
    w('iprot.ReadFieldEnd();')
    w.end()
    w('iprot.ReadStructEnd();')
    w.end()
    w.block('finally')
    w('iprot.DecrementRecursionDepth();')
    w.end()
    w.end()
    w()
    w.block('public void Write(%sTProtocol oprot)' % P)
    w('oprot.IncrementRecursionDepth();')
    w.block('try')
    w('%sTStruct struc = new %sTStruct("%s");' % (P, P, name))
    w('oprot.WriteStructBegin(struc);')
    w('%sTField field = new %sTField();' % (P, P))
    first = True
    for fid, t, fname, _ in fields:
        p = prop(fname)
        cond = '__isset.%s' % fname if is_value(t) else '%s != null && __isset.%s' % (p, fname)
        if result:
            w(('if (this.%s) {' if first else '} else if (this.%s) {') % ('__isset.' + fname))
            if not is_value(t):
                w('  if (%s != null) {' % p)
                w.n += 1
        else:
            w('if (%s) {' % cond)
        w.n += 1
        w('field.Name = "%s";' % fname)
        w('field.Type = %sTType.%s;' % (P, ttype(t)))
        w('field.ID = %d;' % fid)
        w('oprot.WriteFieldBegin(field);')
        write_value(w, t, p)
        w('oprot.WriteFieldEnd();')
        w.n -= 1
        if result and not is_value(t):
            w.n -= 1
            w('  }')
        if not result:
            w('}')
        first = False
    if throws:
        w(('} else if' if fields else 'if') + ' (Exception != null) {')
        w('  Throws.Write(oprot, Exception);')
        w('}')
    elif result and fields:
        w('}')
    w('oprot.WriteFieldStop();')
    w('oprot.WriteStructEnd();')
    w.end()
    w.block('finally')
    w('oprot.DecrementRecursionDepth();')
    w.end()
    w.end()
    if not tostring:
        return
    w()
    w.block('public override string ToString()')
    w('System.Text.StringBuilder __sb = new System.Text.StringBuilder("%s(");' % name)
    w('bool __first = true;')
    for fid, t, fname, _ in fields:
        p = prop(fname)
        w('if (%s) {' % ('__isset.%s' % fname if is_value(t) else '%s != null && __isset.%s' % (p, fname)))
        w('  if(!__first) { __sb.Append(", "); }')
        w('  __first = false;')
        w('  __sb.Append("%s: ");' % p)
        w('  __sb.Append(%s);' % p)
        w('}')
    w('__sb.Append(")");')
    w('return __sb.ToString();')
    w.end()


HEADER = ['/**', ' * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.', ' */',
          'using System;', 'using System.Collections.Generic;', 'using Thrift.Collections;', 'using Thrift.Protocol;', '']


def emit_enum(name, members):
    w = W()
    w.lines += HEADER
    w.block('namespace ' + NS)
    w.block('public enum ' + name)
    for m, v in members:
        w('%s = %d,' % (m, v))
    w.end()
    w.end()
    return w.lines


def emit_struct(name, kind, fields):
    w = W()
    w.lines += HEADER
    w.block('namespace ' + NS)
    w('[System.Serializable]')
    if kind == 'exception':
        w.block('public partial class %s : global::Thrift.TException, %sTBase' % (name, P))
    else:
        w.block('public partial class %s : %sTBase' % (name, P))
    struct_body(w, name, kind, fields)
    w.end()
    w.end()
    return w.lines


def params(fields):
    return ', '.join('%s %s' % (cs(t), n) for _, t, n, _ in fields)


def call_struct(w, name, fields, throws):
    """The arguments or the result of one call: plain fields, read and written by field id."""
    w('[System.Serializable]')
    w.block('public class %s : TBase' % name)
    for fid, t, fname, _ in fields:
        w('public %s %s;' % (cs(t), prop(fname)))
    if fields and fields[0][0] == 0:
        w('public bool HasSuccess;')
    if throws:
        w('public global::Thrift.TException Exception;')
    w()
    w.block('public void Read(TProtocol iprot)')
    w('iprot.IncrementRecursionDepth();')
    w.block('try')
    w('iprot.ReadStructBegin();')
    w.block('while (true)')
    w('TField field = iprot.ReadFieldBegin();')
    w('if (field.Type == TType.Stop) break;')
    first = True
    for fid, t, fname, _ in fields:
        w('%sif (field.ID == %d && field.Type == TType.%s) {' % ('' if first else 'else ', fid, ttype(t)))
        w.n += 1
        read_value(w, t, prop(fname))
        if fid == 0:
            w('HasSuccess = true;')
        w.n -= 1
        w('}')
        first = False
    if throws:
        w('%sif (!Throws.Read(iprot, field, ref Exception)) TProtocolUtil.Skip(iprot, field.Type);' % ('' if first else 'else '))
    else:
        w('%sTProtocolUtil.Skip(iprot, field.Type);' % ('' if first else 'else '))
    w('iprot.ReadFieldEnd();')
    w.end()
    w('iprot.ReadStructEnd();')
    w.end()
    w.block('finally')
    w('iprot.DecrementRecursionDepth();')
    w.end()
    w.end()
    w()
    w.block('public void Write(TProtocol oprot)')
    w('oprot.IncrementRecursionDepth();')
    w.block('try')
    w('oprot.WriteStructBegin(new TStruct("%s"));' % name)
    if throws:
        w('if (Exception != null) Throws.Write(oprot, Exception);')
    for fid, t, fname, _ in fields:
        cond = [] if is_value(t) else ['%s != null' % prop(fname)]
        if throws:
            cond.insert(0, 'Exception == null')
        w('if (%s) {' % (' && '.join(cond) or 'true') if cond else '{')
        w.n += 1
        w('oprot.WriteFieldBegin(new TField("%s", TType.%s, %d));' % (fname, ttype(t), fid))
        write_value(w, t, prop(fname))
        w('oprot.WriteFieldEnd();')
        w.n -= 1
        w('}')
    w('oprot.WriteFieldStop();')
    w('oprot.WriteStructEnd();')
    w.end()
    w.block('finally')
    w('oprot.DecrementRecursionDepth();')
    w.end()
    w.end()
    w.end()


def emit_throws(w, throws):
    """The exceptions every call of the service declares, read and written by field id."""
    w()
    w.block('public static class Throws')
    w.block('public static bool IsDeclared(Exception ex)')
    w('return %s;' % ' || '.join('ex is ' + t for _, t, _, _ in throws))
    w.end()
    w()
    w.block('public static bool Read(%sTProtocol iprot, %sTField field, ref global::Thrift.TException exception)' % (P, P))
    w('if (field.Type != %sTType.Struct) {' % P)
    w('  return false;')
    w('}')
    w.block('switch (field.ID)')
    for fid, t, n, _ in throws:
        w('case %d:' % fid)
        w('  %s %s = new %s();' % (t, n, t))
        w('  %s.Read(iprot);' % n)
        w('  exception = %s;' % n)
        w('  return true;')
    w.end()
    w('return false;')
    w.end()
    w()
    w.block('public static void Write(%sTProtocol oprot, global::Thrift.TException exception)' % P)
    for fid, t, n, _ in throws:
        w('if (exception is %s) {' % t)
        w('  oprot.WriteFieldBegin(new %sTField("%s", %sTType.Struct, %d));' % (P, n, P, fid))
        w('  ((%s)exception).Write(oprot);' % t)
        w('  oprot.WriteFieldEnd();')
        w('  return;')
        w('}')
    w.end()
    w.end()


def emit_service(name, methods, default_throws):
    w = W()
    w.lines += HEADER + ['using System.IO;', '']
    w.block('namespace ' + NS)
    w.block('public partial class ' + name)
    w.block('public interface ISync')
    for m, ret, args, throws in methods:
        w('%s %s(%s);' % ('void' if ret == 'void' else cs(ret), m, params(args)))
    w.end()
    w()
    w.block('public interface Iface : ISync')
    w.end()
    w()
    # Client
    w.block('public class Client : IDisposable, Iface')
    w('public Client(%sTProtocol prot) : this(prot, prot)' % P)
    w('{')
    w('}')
    w()
    w.block('public Client(%sTProtocol iprot, %sTProtocol oprot)' % (P, P))
    w('iprot_ = iprot;')
    w('oprot_ = oprot;')
    w.end()
    w()
    w('protected %sTProtocol iprot_;' % P)
    w('protected %sTProtocol oprot_;' % P)
    w('protected int seqid_;')
    w()
    w('public %sTProtocol InputProtocol { get { return iprot_; } }' % P)
    w('public %sTProtocol OutputProtocol { get { return oprot_; } }' % P)
    w()
    w.block('public void Dispose()')
    w('iprot_.Transport.Close();')
    w('oprot_.Transport.Close();')
    w.end()
    for m, ret, args, throws in methods:
        throws = throws if throws is not None else default_throws
        w()
        w.block('public %s %s(%s)' % ('void' if ret == 'void' else cs(ret), m, params(args)))
        w('send_%s(%s);' % (m, ', '.join(n for _, _, n, _ in args)))
        w(('recv_%s();' if ret == 'void' else 'return recv_%s();') % m)
        w.end()
        w()
        w.block('public void send_%s(%s)' % (m, params(args)))
        w('oprot_.WriteMessageBegin(new %sTMessage("%s", %sTMessageType.Call, ++seqid_));' % (P, m, P))
        w('%s_args __args = new %s_args();' % (m, m))
        for _, _, n, _ in args:
            w('__args.%s = %s;' % (prop(n), n))
        w('__args.Write(oprot_);')
        w('oprot_.WriteMessageEnd();')
        w('oprot_.Transport.Flush();')
        w.end()
        w()
        w.block('public %s recv_%s()' % ('void' if ret == 'void' else cs(ret), m))
        w('%sTMessage msg = iprot_.ReadMessageBegin();' % P)
        w.block('if (msg.Type == %sTMessageType.Exception)' % P)
        w('global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);')
        w('iprot_.ReadMessageEnd();')
        w('throw x;')
        w.end()
        w('%s_result __result = new %s_result();' % (m, m))
        w('__result.Read(iprot_);')
        w('iprot_.ReadMessageEnd();')
        if ret != 'void':
            w('if (__result.HasSuccess) {')
            w('  return __result.Success;')
            w('}')
        if throws:
            w('if (__result.Exception != null) {')
            w('  throw __result.Exception;')
            w('}')
        if known.get(ret) == 'struct' or ret.startswith('list<'):
            # The service passes a null struct or list through: no field comes back.
            w('return null;')
        elif ret != 'void':
            w('throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "%s failed: unknown result");' % m)
        w.end()
    w.end()
    w()
    # Processor
    w.block('public class Processor : global::Thrift.TProcessor')
    w.block('public Processor(ISync iface)')
    w('iface_ = iface;')
    for m, _, _, _ in methods:
        w('processMap_["%s"] = %s_Process;' % (m, m))
    w.end()
    w()
    w('protected delegate void ProcessFunction(int seqid, %sTProtocol iprot, %sTProtocol oprot);' % (P, P))
    w('private ISync iface_;')
    w('protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();')
    w()
    w('/// <summary>Handles one call; false when the connection has ended.</summary>')
    w.block('public bool Process(%sTProtocol iprot, %sTProtocol oprot)' % (P, P))
    w.block('try')
    w('%sTMessage msg = iprot.ReadMessageBegin();' % P)
    w('ProcessFunction fn;')
    w('processMap_.TryGetValue(msg.Name, out fn);')
    w.block('if (fn == null)')
    w('%sTProtocolUtil.Skip(iprot, %sTType.Struct);' % (P, P))
    w('iprot.ReadMessageEnd();')
    w('global::Thrift.TApplicationException x = new global::Thrift.TApplicationException (global::Thrift.TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: \'" + msg.Name + "\'");')
    w('oprot.WriteMessageBegin(new %sTMessage(msg.Name, %sTMessageType.Exception, msg.SeqID));' % (P, P))
    w('x.Write(oprot);')
    w('oprot.WriteMessageEnd();')
    w('oprot.Transport.Flush();')
    w('return true;')
    w.end()
    w('fn(msg.SeqID, iprot, oprot);')
    w.end()
    w.block('catch (IOException)')
    w('return false;')
    w.end()
    w.block('catch (global::Thrift.Transport.TTransportException)')
    w('return false;')
    w.end()
    w('return true;')
    w.end()
    for m, ret, args, throws in methods:
        throws = throws if throws is not None else default_throws
        w()
        w.block('public void %s_Process(int seqid, %sTProtocol iprot, %sTProtocol oprot)' % (m, P, P))
        w('%s_args __args = new %s_args();' % (m, m))
        w('__args.Read(iprot);')
        w('iprot.ReadMessageEnd();')
        w('%s_result __result = new %s_result();' % (m, m))
        w.block('try')
        call = 'iface_.%s(%s);' % (m, ', '.join('__args.' + prop(n) for _, _, n, _ in args))
        w(call if ret == 'void' else '__result.Success = ' + call)
        w.end()
        if throws:
            w.block('catch (global::Thrift.TException ex) when (Throws.IsDeclared(ex))')
            w('__result.Exception = ex;')
            w.end()
        w.block('catch (Exception ex)')
        w('global::Thrift.TApplicationException x = new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.InternalError, ex.Message);')
        w('oprot.WriteMessageBegin(new %sTMessage("%s", %sTMessageType.Exception, seqid));' % (P, m, P))
        w('x.Write(oprot);')
        w('oprot.WriteMessageEnd();')
        w('oprot.Transport.Flush();')
        w('return;')
        w.end()
        w('oprot.WriteMessageBegin(new %sTMessage("%s", %sTMessageType.Reply, seqid));' % (P, m, P))
        w('__result.Write(oprot);')
        w('oprot.WriteMessageEnd();')
        w('oprot.Transport.Flush();')
        w.end()
    w.end()
    if default_throws:
        emit_throws(w, default_throws)
    # args and results
    for m, ret, args, throws in methods:
        throws = throws if throws is not None else default_throws
        w()
        call_struct(w, m + '_args', args, False)
        w()
        call_struct(w, m + '_result', [(0, ret, 'success', False)] if ret != 'void' else [], bool(throws))
    w.end()
    w.end()
    return w.lines


def main():
    text = open(os.path.join(HERE, 'Client.Service.thrift')).read()
    m = re.search(r'const\s+throws\s*\((.*?)\)', strip_comments(text), re.S)
    default_throws = parse_fields(m.group(1)) if m else []
    parse(text)
    out = {}
    for n, members in enums.items():
        out[n] = emit_enum(n, members)
    for n, (kind, fields) in structs.items():
        out[n] = emit_struct(n, kind, fields)
    for n, methods in services.items():
        out[n] = emit_service(n, methods, default_throws if n == 'SyncService' else [])
    for n, lines in out.items():
        with open(os.path.join(OUT, n + '.cs'), 'w') as f:
            f.write('\n'.join(lines) + '\n')
    print('%d files' % len(out))


main()
